using UnityEngine;


/*
 *时间  2014-03-27
 *描述  平台类
 */

public class Platform : MonoBehaviour
{
    public int platformID;
}
