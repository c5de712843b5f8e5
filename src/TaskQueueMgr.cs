/*
 * Queues tasks that each load a T from a fresh reader and store it under the task's id; Execute
 * hands the collected values to complete.
 */
using System;
using ZALTANO;

public class TaskQueueMgr : NormalSingleton<TaskQueueMgr>
{
    private readonly TaskQueue _queue;

    public TaskQueueMgr()
    {
        _queue = new TaskQueue();
    }

    public void AddQueue<T>(Func<IReader> getReader)
    {
        _queue.Add((self, id) =>
        {
            getReader().Get<T>((data) => { self.AddValue(id, data); });
        });
    }

    public void Execute(Action<Object[]> complete)
    {
        _queue.Execute(complete);
    }
}
