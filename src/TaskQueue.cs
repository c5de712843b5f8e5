/*
 * Runs callback-style jobs and gathers one result per job into the array slot matching the job's
 * position. Execute passes each job the queue and its index. Jobs report back through AddValue,
 * and the completion callback fires once the number of reported values equals the job count.
 */
using System;
using System.Collections.Generic;

public interface IReader
{
    void Get<T>(Action<T> callback);
}

/// <summary>
/// 依次执行任务，所有任务都返回结果后回调
/// </summary>
public class TaskQueue
{
    private readonly List<Action<TaskQueue, int>> jobs = new List<Action<TaskQueue, int>>();
    private object[] values;
    private int count;
    private Action<object[]> complete;

    public void Add(Action<TaskQueue, int> job)
    {
        jobs.Add(job);
    }

    public void AddValue(int id, object value)
    {
        values[id] = value;
        // Counts calls, not distinct ids: with three jobs, the third call completes; with no jobs,
        // completion never fires.
        if (++count == jobs.Count)
        {
            complete?.Invoke(values);
        }
    }

    public void Execute(Action<object[]> complete)
    {
        this.complete = complete;
        values = new object[jobs.Count];
        count = 0;
        for (int i = 0; i < jobs.Count; i++)
        {
            // A job that reports synchronously may trigger completion before this loop finishes.
            jobs[i](this, i);
        }
    }
}

public class TaskQueue<T>
{
    private readonly List<Action<TaskQueue<T>, int>> jobs = new List<Action<TaskQueue<T>, int>>();
    private T[] values;
    private int count;
    private Action<T[]> complete;

    public void Add(Action<TaskQueue<T>, int> job)
    {
        jobs.Add(job);
    }

    public void AddValue(int id, T value)
    {
        values[id] = value;
        if (++count == jobs.Count)
        {
            // Same completion rule as the untyped queue, passing the typed result array.
            complete?.Invoke(values);
        }
    }

    public void Execute(Action<T[]> complete)
    {
        this.complete = complete;
        values = new T[jobs.Count];
        count = 0;
        for (int i = 0; i < jobs.Count; i++)
        {
            jobs[i](this, i);
        }
    }
}
