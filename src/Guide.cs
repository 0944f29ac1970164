/*
 * Holds the new-player guide's progress: Task is the stage starting at 1, NowTask the step within
 * it, and TaskBool whether guide events are sent. OnGuideArray must run before use; it fills
 * guideArray with four step sequences in stage order, so stage n reads guideArray[n - 1].
 */
using System.Collections;
using Protocol;

public class Guide : GuideProtocal
{
    public bool TaskBool = false;
    public int Task = 0;
    public int NowTask = 0;
    public string[] Guide_ActiveCar = new string[2] { GuideEnum.GUIDE_ACTIVATE, GuideEnum.GUIDE_ACTIVATE_SUCCESS };
    public string[] Guide_StartGame = new string[3] { GuideEnum.GUIDE_MAIN_START, GuideEnum.GUIDE_RISK_MISSION_1, GuideEnum.GUIDE_CONFIRM_START };
    public string[] Guide_Match = new string[6] { GuideEnum.GUIDE_MATCH_FOWARD, GuideEnum.GUIDE_MATCH_LEFT, GuideEnum.GUIDE_MATCH_FOWARD, GuideEnum.GUIDE_MATCH_RIGHT, GuideEnum.GUIDE_MATCH_FOWARD, GuideEnum.GUIDE_MATCH_JUMP };
    public string[] Guide_Upgrade = new string[5] { GuideEnum.GUIDE_RESULT_BACK, GuideEnum.GUIDE_RISK_BACK, GuideEnum.GUIDE_MAIN_MODIFY, GuideEnum.GUIDE_MODIFY_UP_1, GuideEnum.GUIDE_MODIFY_UP_2 };
    public ArrayList guideArray = new ArrayList();
    public Guide() {
    }
    /// <summary>
    /// Calling this again appends the four sequences a second time.
    /// </summary>
    public void OnGuideArray() {
        guideArray.Add(Guide_ActiveCar);
        guideArray.Add(Guide_StartGame);
        guideArray.Add(Guide_Match);
        guideArray.Add(Guide_Upgrade);
    }
}
