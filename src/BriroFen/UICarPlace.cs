/*
 * A pop-up shown while the race scene loads: ShowWindow starts a coroutine that checks every frame
 * until both the GameAttribute.gameAttribute and Controller.instace singletons exist. It then
 * hides itself, opens the PK or normal matching window plus the task window, and starts the match.
 * After that it switches the music and, if guide steps remain, pushes the current guide step to
 * the UIModelEvent callback on the UI root.
 */
using UnityEngine;
using System.Collections;
using BriroFen;

namespace BriroFen
{
    public class UICarPlace : UIBaseWindow
    {
        public UICarPlace()
        {
        }

        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_CarPlace;
            windowData.windowType = UIWindowType.PopUp;

            InitWindowData();
            base.InitWindowOnAwake();
        }

        public override void ShowWindow()
        {
            base.ShowWindow();
            // The coroutine is started by its name as a string, so renaming EnterGame stops it
            // from running without any compile error.
            StartCoroutine("EnterGame");
        }

        /// <summary>
        /// Checks once per frame until GameAttribute.gameAttribute and the player's car exist, then
        /// opens the race windows and starts the match.
        /// </summary>
        IEnumerator EnterGame()
        {
            while (true)
            {
                // Yielding before the check means the first test happens one frame after the
                // window is shown, not in the same frame.
                yield return 0;

                if (GameAttribute.gameAttribute != null && Controller.instace != null)
                {
                    UIManager.GetInstance().HideWindow(WindowID.WindowID_CarPlace);
                    if (GameData.gameMode == GameDefine.GameModePK)
                    {
                        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Matching_PK);
                    }
                    else
                    {
                        // In any mode other than PK, the UIRisk window script decides which
                        // matching window ID to open.
                        UIManager.GetInstance().ShowWindow(UIManager.GetInstance().GetGameWindowScript<UIRisk>(WindowID.WindowID_Risk).GetMatchiWindow());
                    }
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Task);

                    GameAttribute.gameAttribute.StartMatch();

                    //背景音乐
                    SoundManager.instance.OnChangeScene(true);

                    //newbe
                    Guide guide = GameModel.getInstance().guide;
                    // A guideStep above the guide array count means every step is done. For
                    // example, with 5 entries and guideStep 6 it breaks before any guide work,
                    // while guideStep 5 still runs.
                    if(GameData.guideStep > guide.guideArray.Count)
                        break;

                    // Task is only ever raised to guideStep here, never lowered.
                    if (guide.Task < GameData.guideStep)
                    {
                        guide.Task = GameData.guideStep;
                    }
                    guide.Agreement = "Guide";
                    GameModel.getInstance().guide.TaskBool = true;
                    // The callback is null when nothing has subscribed, so it is only invoked when
                    // set.
                    if (UIManager.GetInstance().UIRoot.GetComponent<UIModelEvent>().callbackEvent != null)
                        UIManager.GetInstance().UIRoot.GetComponent<UIModelEvent>().callbackEvent(guide);

                    // Breaking out ends the coroutine, so the window switch and StartMatch run
                    // once per ShowWindow.
                    break;
                }
            }
        }
    }
}
