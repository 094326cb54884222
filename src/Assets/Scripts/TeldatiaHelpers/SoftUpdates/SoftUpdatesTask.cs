/*
 * Chains update steps into a list. Each constructor receives the next task and links that task
 * back to itself, so a chain is built from the last task to the first. Start runs Work, and a
 * subclass calls NextTask to start the following task. After the last task, NextTask fires that
 * last task's OnUpdateFinish with null. StopOnError and Stop walk back to the first task and fire
 * its OnUpdateFinish with the error text, so listeners for success and for failure go on different
 * tasks.
 */
using System;

/// <summary>
/// 更新流程中的一個工作, 做完交給下一個; 中止時由第一個工作通知結束.
/// </summary>
public abstract class SoftUpdatesTask
{
    private readonly SoftUpdatesTask m_NextTask;
    private SoftUpdatesTask m_PreviousTask;

    /// <summary>
    /// 沒有下一個工作而結束, 或整串工作被中止時 (只在第一個工作上) 觸發
    /// </summary>
    public event Action<object[]> OnUpdateFinish;

    protected SoftUpdatesTask(SoftUpdatesTask iNextTask)
    {
        m_NextTask = iNextTask;
        if (iNextTask != null)
        {
            iNextTask.m_PreviousTask = this;
        }
    }

    public void Start()
    {
        Work();
    }

    protected abstract void Work();

    protected void NextTask()
    {
        if (m_NextTask != null)
        {
            m_NextTask.Start();
        }
        else
        {
            Finish(null);
        }
    }

    /// <summary>
    /// 前面的工作出錯時中止整串工作
    /// </summary>
    /// <returns>已中止</returns>
    protected bool StopOnError()
    {
        // An empty Error means no earlier step failed, and the chain goes on.
        if (string.IsNullOrEmpty(SoftUpdatesData.Instance.Error))
        {
            return false;
        }
        Stop();
        return true;
    }

    protected void Stop()
    {
        // Follows the back links that the constructors set, up to the task that has no previous
        // task.
        SoftUpdatesTask firstTask = this;
        while (firstTask.m_PreviousTask != null)
        {
            firstTask = firstTask.m_PreviousTask;
        }
        firstTask.Finish(new object[] { SoftUpdatesData.Instance.Error });
    }

    private void Finish(object[] iParams)
    {
        if (OnUpdateFinish != null)
        {
            OnUpdateFinish(iParams);
        }
    }
}
