using UnityEngine;


public class TaskDefine
{
    /// <summary>
    /// Status codes of a task.
    /// </summary>
    public static int STATUS_UNDONE = 0;
    public static int STATUS_GETABLE = 1;
    public static int STATUS_DONE = 2;

    public static int ACTION_GOTO_RISK = 1;

}
