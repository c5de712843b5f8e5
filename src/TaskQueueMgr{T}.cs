/*
 * Typed twin of TaskQueueMgr: there is one singleton per T, so every queued reader loads that same
 * T and Execute delivers a T[].
 */
using System;
using ZALTANO;

public class TaskQueueMgr<T> : NormalSingleton<TaskQueueMgr<T>>
{
    private readonly TaskQueue<T> _queue;

    public TaskQueueMgr()
    {
        _queue = new TaskQueue<T>();
    }

    public void AddQueue(Func<IReader> getReader)
    {
        _queue.Add((self, id) =>
        {
            getReader().Get<T>((data) =>
            {
                self.AddValue(id, data);
            });
        });
    }

    public void Execute(Action<T[]> complete)
    {
        _queue.Execute(complete);
    }
}
