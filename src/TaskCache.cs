/*
 * Tracks the fishing task board. The first successful AckUpdateTask is kept as the task object,
 * and later ones are applied onto it entry by entry, raising per-entry events so listeners can see
 * each change. Update counts down the fish man's return time once per second while the board is
 * empty and asks the server for his return when it runs out. left_return_time exposes that
 * countdown and stays -1 until the first tick.
 */
using PBProtocol;
using protobuf;
using System;
using UnityEngine;

public class TaskCache : IDataUpdater
{
    public AckUpdateTask task;
    public float left_return_time = -1;
    public TaskCache()
    {
        RegistNetMessage();
    }

    public Action<AckUpdateTask> onUpdateTask;
    public Action<AckGetTaskReward> onGetTaskReward;
    public Action<AckFishManReturn> onAckFishManReturn;
    public Action<int,PBTask,PBTask> onUpdateTaskState;
    public void RegistNetMessage()
    {
        Client.RegistCallback<AckUpdateTask>((PBProtocol.PBProtocol.AckUpdateTask),
            (AckUpdateTask v) =>
            {
                // Only successful replies change the stored task, yet onUpdateTask below fires for
                // every reply, failed ones included.
                if(v.code == 0)
                {
                    if (task == null)
                    {
                        task = v;
                    }
                    else
                    {
                        Utils.IncUpdateData(task, v);
                        // With matching counts, entries are paired by index, and each listener
                        // sees the old and new entry before the old one is updated. A different
                        // count replaces the list wholesale without any per-entry events.
                        if(task.task_list.Count == v.task_list.Count)
                        {
                            for(int i = 0; i < task.task_list.Count; i++)
                            {
                                onUpdateTaskState?.Invoke(i, task.task_list[i], v.task_list[i]);
                                Utils.IncUpdateData(task.task_list[i], v.task_list[i]);
                            }
                        }
                        else
                        {
                            task.task_list.Clear();
                            task.task_list.AddRange(v.task_list);
                        }
                    }
                }
                onUpdateTask?.Invoke(v);
            });

        Client.RegistCallback<AckGetTaskReward>((PBProtocol.PBProtocol.AckGetTaskReward),
                                                                    (ack) => { onGetTaskReward?.Invoke(ack); });

        Client.RegistCallback<AckFishManReturn>((PBProtocol.PBProtocol.AckFishManReturn), (ack) => { onAckFishManReturn?.Invoke(ack); });
    }

    /// <summary>
    /// True only while the board is open and some entry for this fish still has sales left; e.g.
    /// fish_num 5 with sold_num 3 gives true and sold_num 5 gives false.
    /// </summary>
    public bool GetTaskFishPrice(int fish_id)
    {
        if(task == null)
        {
            return false;
        }
        if (task.state != (int)ETaskState.Open)
            return false;

        foreach(var taskvalue in task.task_list)
        {
            if(taskvalue.fish_id == fish_id)
            {
                if(taskvalue.sold_num < taskvalue.fish_num)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void SendReqUpdateTask(int type)
    {
        ReqUpdateTask req = new ReqUpdateTask();
        req.type = type;
        Client.Instance.SendMessage(PBProtocol.PBProtocol.ReqUpdateTask, req);
    }

    public void SendReqGetTaskReward()
    {
        ReqGetTaskReward req = new ReqGetTaskReward();
        Client.Instance.SendMessage(PBProtocol.PBProtocol.ReqGetTaskReward, req);
    }

    public void SendReqFishManReturn()
    {
        ReqFishManReturn req = new ReqFishManReturn();
        Client.Instance.SendMessage(PBProtocol.PBProtocol.ReqFishManReturn, req);
    }

    private float _checkTimer;

    public void Update()
    {
        _checkTimer += Time.unscaledDeltaTime;
        if (_checkTimer > 1f)
        {
            // Subtracting one instead of resetting keeps the leftover, so 1.2 seconds becomes 0.2
            // and ticks stay at one per second on average.
            _checkTimer--;
            if (task != null)
            {
                if (task.state == (int)ETaskState.Empty)
                {
                    task.return_time -= 1;
                    if (task.return_time <= 0)
                    {
                        // Sent on every tick while return_time stays at or below zero, until a
                        // server update changes the state.
                        SendReqFishManReturn();
                    }
                    left_return_time = task.return_time.Value;
                }
            }
            
        }
        
    }

    public void SendOpenUI()
    {
        ReqOpenTask req = new ReqOpenTask();
        Client.Instance.SendMessage(PBProtocol.PBProtocol.ReqOpenTask, req, true, false);
    }
}
