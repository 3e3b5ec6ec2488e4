/// <summary>
/// State of the fish-selling task (AckUpdateTask.state): 0 in progress, 1 every task done and the
/// reward claimable, 2 reward taken and the fisherman away until return_time runs out.
/// </summary>
public enum ETaskState
{
    Open = 0,
    Finished = 1,
    Empty = 2,
}
