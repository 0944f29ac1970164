/*
 * Drives the PK matchmaking window: it shows the local player's rank, car and skills, lets the
 * player start a match, then shows the matched opponent and moves into the game. Clicking the
 * start button switches to a spinning matching display and starts two coroutines by name. One asks
 * the server for a match about once a second and the other spins the animation. ShowEnemyInf is
 * called from outside once an opponent is known; it stops the animation, fills the opponent panel,
 * plays the VS effect and schedules EnterGame two seconds later. ShowWindow restores the pre-match
 * layout each time the window opens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PKObjEnum
{
    /// <summary>
    /// FIRST and LAST bracket the four real entries, so with implicit numbering MISSILE through AIM
    /// are 1 to 4 and LAST is 5; a loop from FIRST + 1 to below LAST visits each real entry once.
    /// </summary>
    public enum PKObj
    {
        FIRST = 0,
        MISSILE,//导弹
        SHIELD,//护盾
        ENEMY_MISSILE,//防住敌方导弹
        AIM,//引导导弹
        LAST,
    }
}

namespace BriroFen
{
    public class UIPK : UIBaseWindow
    {
        /// <summary>
        /// Task id for both matchmaking requests and game entry; EnterGame stores it in
        /// GameData.GameTaskId and asks to play id 91, one above it.
        /// </summary>
        const int PK_TASKID = 90;

        GameObject btnClose;
        GameObject btnStartMatch;
        GameObject matchingObj;
        //我方人物信息
        UISprite myHeadIcon;
        UISprite myPkName;
        UISlider myPKpro;
        UILabel myPKValue;
        UILabel myPKLvl;
        UILabel myPlayerName;
        UISprite myCarQuality;
        UILabel myCarName;
        UITexture myCarImg;
        GameObject myCarSkillObj;
        //敌方人物信息
        GameObject enemyInfObj;
        UISprite enemyHeadIcon;
        UISprite enemyPkName;
        UISlider enemyPKpro;
        UILabel enemyPKValue;
        UILabel enemyPKLvl;
        UILabel enemyPlayerName;
        UISprite enemyCarQuality;
        UILabel enemyCarName;
        UITexture enemyCarImg;
        GameObject enemyCarSkillObj;
        //临时对战人物信息
        string _enemyName;
        int _enemyCarId;
        int _enemyScore;
        List<int> _enemyCarSkills;

        /// <summary>
        /// Cleared when StartMatch begins and checked before each request; once it is true,
        /// StartMatch sends no more requests, including the final one.
        /// </summary>
        public bool isMatched = false;
        /// <summary>
        /// Every widget is found by a fixed path under this window, so each path string must match
        /// the prefab hierarchy. windowID and preWindowID are set before base initialisation, and
        /// the button handlers and window data are set up last.
        /// </summary>
        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_PK;
            preWindowID = WindowID.WindowID_MainMenu;
            base.InitWindowOnAwake();
            btnClose = GameUtility.FindDeepChild(this.gameObject, "BtnClose").gameObject;
            btnStartMatch = GameUtility.FindDeepChild(this.gameObject, "EnemyInf/btnStartMatch").gameObject;
            matchingObj = GameUtility.FindDeepChild(this.gameObject, "EnemyInf/matchingObj").gameObject;

            myHeadIcon = GameUtility.FindDeepChild<UISprite>(this.gameObject, "MyInf/playerInf/headIcon");
            myPkName = GameUtility.FindDeepChild<UISprite>(this.gameObject, "MyInf/playerInf/pkName");
            myPKpro = GameUtility.FindDeepChild<UISlider>(this.gameObject, "MyInf/playerInf/PKPro");
            myPKValue = GameUtility.FindDeepChild<UILabel>(this.gameObject, "MyInf/playerInf/PKPro/Thumb/Label");
            myPKLvl = GameUtility.FindDeepChild<UILabel>(this.gameObject, "MyInf/playerInf/level");
            myPlayerName = GameUtility.FindDeepChild<UILabel>(this.gameObject, "MyInf/playerInf/name");
            myCarQuality = GameUtility.FindDeepChild<UISprite>(this.gameObject, "MyInf/playerInf/carQuality");
            myCarImg = GameUtility.FindDeepChild<UITexture>(this.gameObject, "MyInf/playerInf/carImg");
            myCarSkillObj = GameUtility.FindDeepChild(this.gameObject, "MyInf/playerInf/skillSlot").gameObject;
            myCarName = GameUtility.FindDeepChild<UILabel>(this.gameObject, "MyInf/playerInf/carName");

            enemyInfObj = GameUtility.FindDeepChild(this.gameObject, "EnemyInf/playerInf").gameObject;
            enemyHeadIcon = GameUtility.FindDeepChild<UISprite>(this.gameObject, "EnemyInf/playerInf/headIcon");
            enemyPkName = GameUtility.FindDeepChild<UISprite>(this.gameObject, "EnemyInf/playerInf/pkName");
            enemyPKpro = GameUtility.FindDeepChild<UISlider>(this.gameObject, "EnemyInf/playerInf/PKPro");
            enemyPKValue = GameUtility.FindDeepChild<UILabel>(this.gameObject, "EnemyInf/playerInf/PKPro/Thumb/Label");
            enemyPKLvl = GameUtility.FindDeepChild<UILabel>(this.gameObject, "EnemyInf/playerInf/level");
            enemyPlayerName = GameUtility.FindDeepChild<UILabel>(this.gameObject, "EnemyInf/playerInf/name");
            enemyCarQuality = GameUtility.FindDeepChild<UISprite>(this.gameObject, "EnemyInf/playerInf/carQuality");
            enemyCarImg = GameUtility.FindDeepChild<UITexture>(this.gameObject, "EnemyInf/playerInf/carImg");
            enemyCarSkillObj = GameUtility.FindDeepChild(this.gameObject, "EnemyInf/playerInf/skillSlot").gameObject;
            enemyCarName = GameUtility.FindDeepChild<UILabel>(this.gameObject, "EnemyInf/playerInf/carName");

            UIEventListener.Get(btnClose).onClick = delegate (GameObject obj)
            {
                UIManager.GetInstance().HideWindow(this.windowID);
            };
            // Starting a match hides both the start and close buttons, so the close button stays
            // hidden until ShowWindow runs again. The coroutines are started by name because
            // StopCoroutine with a string, as used in ShowEnemyInf, only stops coroutines that
            // were started with a string.
            UIEventListener.Get(btnStartMatch).onClick = delegate (GameObject obj)
            {
                NGUITools.SetActive(btnStartMatch.gameObject, false);
                NGUITools.SetActive(matchingObj, true);
                NGUITools.SetActive(btnClose, false);
                StartCoroutine("StartMatch");
                StartCoroutine("MathcAnimation");
            };
            InitWindowData();
        }

        /// <summary>
        /// time starts at 10 and drops by one after each one-second wait, so the loop sends up to
        /// ten requests with second argument 0 over about ten seconds. It skips each request once
        /// isMatched is true. If no match has arrived by then, one last request with argument 1 is
        /// sent.
        /// </summary>
        IEnumerator StartMatch()
        {
            isMatched = false;
            float time = 10;

            while (time > 0f)
            {
                if (!isMatched)
                {
                    Message.CG_ASK_PK_MATCHING(PK_TASKID, 0);
                }
                yield return new WaitForSeconds(1);
                time--;
            }
            if (!isMatched)
            {
                Message.CG_ASK_PK_MATCHING(PK_TASKID, 1);
            }

        }

        /// <summary>
        /// Turns the two rings one degree each frame in opposite directions around the z axis; at
        /// 60 frames per second that is 60 degrees per second. The loop never ends on its own and
        /// relies on StopCoroutine in ShowEnemyInf.
        /// </summary>
        IEnumerator MathcAnimation()
        {
            GameObject loop1 = GameUtility.FindDeepChild(matchingObj, "loop1").gameObject;
            GameObject loop2 = GameUtility.FindDeepChild(matchingObj, "loop2").gameObject;
            float rLoop = 1;
            while (true)
            {
                loop1.transform.Rotate(Vector3.forward, -rLoop);
                loop2.transform.Rotate(Vector3.forward, rLoop);
                yield return new WaitForEndOfFrame();
            }
        }

        /// <summary>
        /// Fills the opponent panel and stores the opponent's data, then plays the VS effect and
        /// sound and schedules EnterGame. The rank and progress arithmetic matches ShowMyInf but
        /// uses the opponent's score.
        /// </summary>
        public void ShowEnemyInf(string pkName, int pkCarId, int pkScore, List<int> pkCarSkills)
        {
            NGUITools.SetActive(matchingObj, false);
            NGUITools.SetActive(enemyInfObj, true);
            StopCoroutine("MathcAnimation");
            _enemyName = pkName;
            _enemyCarId = pkCarId;
            _enemyScore = pkScore;
            _enemyCarSkills = pkCarSkills;

            ConfigData.CarStruct selectCar = ConfigData.instance.GetCarByID(_enemyCarId);
            // The panel has already been shown at this point, so with no configured car the method
            // returns without playing the VS effect and never schedules EnterGame.
            if (selectCar == null)
            {
                Debug.Log("配置表中找不到对应车");
                return;
            }
            enemyPlayerName.text = _enemyName;
            enemyCarName.text = selectCar.name;
            enemyCarQuality.spriteName = "icon_word_" + GameData.GetCarQuality(selectCar.jieji);
            string path = "UIResources/Textures/pkCar/icon_car_" + selectCar.type;
            enemyCarImg.mainTexture = (Texture)Resources.Load(path, typeof(Texture));
            enemyCarImg.MakePixelPerfect();
            // The rank is looked up from the score, and the next rank by id + 1. Progress is the
            // score above this rank's threshold divided by the gap to the next threshold. For
            // example, score 150, threshold 100 and next threshold 300 give 50 / 200 = 0.25 and
            // the label "50/200".
            ConfigData.PKItem myPKItem = ConfigData.instance.GetPKConfig(_enemyScore);
            ConfigData.PKItem nextPKItem = ConfigData.instance.GetPkItemByID(myPKItem.id + 1);
            enemyPkName.spriteName = "word_" + myPKItem.id;
            enemyPkName.MakePixelPerfect();
            // No next rank means the top rank: the bar is full and the label shows only the points
            // above that rank's threshold.
            if (nextPKItem != null)
            {
                enemyPKpro.value = (float)(_enemyScore - myPKItem.needScore) / (float)(nextPKItem.needScore - myPKItem.needScore);
                enemyPKValue.text = (_enemyScore - myPKItem.needScore).ToString() + "/" + (nextPKItem.needScore - myPKItem.needScore).ToString();
            }
            else
            {
                enemyPKpro.value = 1;
                enemyPKValue.text = (_enemyScore - myPKItem.needScore).ToString();
            }

            // Recorded in GameData so the opponent's car type is still available after this window
            // hides.
            GameData.pkEnemyCarType = selectCar.type;
            enemyCarName.text = selectCar.name;
            enemyCarQuality.spriteName = "icon_word_" + GameData.GetCarQuality(selectCar.jieji);
            enemyPKLvl.text = "LV." + selectCar.lv.ToString();
            // Random.Range with int bounds excludes the upper bound, so each appended id is
            // between -1 and skillConfigs.Count - 1. Three ids are appended after any skills the
            // caller passed.
            if (GameData.isPKRobot == 1)
            {
                for (int i = 0; i < 3; i++)
                {
                    int selectRandomSkill = UnityEngine.Random.Range(-1, ConfigData.instance.skillConfigs.Count);
                    _enemyCarSkills.Add(selectRandomSkill);
                }
            }
            // Slot i takes skill i, so skillSlot must have at least as many children as there are
            // skills, or GetChild throws.
            for (int i = 0; i < _enemyCarSkills.Count; i++)
            {
                UISkillSlotItem skillSlot = enemyCarSkillObj.transform.GetChild(i).gameObject.GetComponent<UISkillSlotItem>();
                skillSlot.UpdateItem(_enemyCarSkills[i]);
            }

            // The VS effect is parented to this window at unit scale. Invoke runs EnterGame after
            // two seconds, and EnterGame hides the window.
            GameObject effectPrefab = Resources.Load("Effect/Anounce_VS") as GameObject;
            GameObject effectObj = GameObject.Instantiate(effectPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            effectObj.transform.parent = this.transform;
            effectObj.transform.localScale = Vector3.one;
            SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_VS, 1);
            Invoke("EnterGame", 2f);
        }

        /// <summary>
        /// Switches into the PK game: it sets the task id, requests game id 91 and closes this
        /// window.
        /// </summary>
        void EnterGame()
        {
            GameData.GameTaskId = PK_TASKID;
            Message.CG_ASK_PLAY_GAME(GameData.GameTaskId + 1);
            UIManager.GetInstance().HideWindow(this.windowID);
        }

        /// <summary>
        /// Fills the local player's panel from GameData, using the same rank and progress
        /// arithmetic as the opponent panel.
        /// </summary>
        public void ShowMyInf()
        {
            myPlayerName.text = GameData.name;
            myCarName.text = GameData.myCar.name;
            myCarQuality.spriteName = "icon_word_" + GameData.GetCarQuality(GameData.myCar.jieji);
            string path = "UIResources/Textures/pkCar/icon_car_" + GameData.myCar.type;
            myCarImg.mainTexture = (Texture)Resources.Load(path, typeof(Texture));
            myPKLvl.text = "LV." + GameData.myCar.lv.ToString();
            ConfigData.PKItem myPKItem = ConfigData.instance.GetPKConfig(GameData.pkScore);
            myPkName.spriteName = "word_" + myPKItem.id;
            myPkName.MakePixelPerfect();
            myCarImg.MakePixelPerfect();
            ConfigData.PKItem nextPKItem = ConfigData.instance.GetPkItemByID(myPKItem.id + 1);
            if (nextPKItem != null)
            {
                myPKpro.value = (float)(GameData.pkScore - myPKItem.needScore) / (float)(nextPKItem.needScore - myPKItem.needScore);
                myPKValue.text = (GameData.pkScore - myPKItem.needScore).ToString() + "/" + (nextPKItem.needScore - myPKItem.needScore).ToString();
            }
            else
            {
                myPKpro.value = 1;
                myPKValue.text = (GameData.pkScore - myPKItem.needScore).ToString();
            }
            // Finds the owned car that matches the selected car. The last match wins, and if
            // nothing matches, index stays 0, so the first owned car's skills are shown.
            int index = 0;
            for (int i = 0; i < GameData.cars.Count; i++)
            {
                if (GameData.cars[i].carId == GameData.myCar.id)
                {
                    index = i;
                }
            }
            for (int i = 0; i < GameData.cars[index].skills.Count; i++)
            {
                UISkillSlotItem skillSlot = myCarSkillObj.transform.GetChild(i).gameObject.GetComponent<UISkillSlotItem>();
                skillSlot.UpdateItem(GameData.cars[index].skills[i]);
            }
        }

        /// <summary>
        /// A previous match leaves the start button hidden and the opponent panel shown, so every
        /// open restores the pre-match layout before refreshing the player's data.
        /// </summary>
        public override void ShowWindow()
        {
            base.ShowWindow();
            NGUITools.SetActive(btnClose, true);
            NGUITools.SetActive(btnStartMatch, true);
            NGUITools.SetActive(matchingObj, false);
            NGUITools.SetActive(enemyInfObj, false);
            ShowMyInf();
        }

        /// <summary>
        /// Pop-up with NeedBack show mode and normal collider; these are set after
        /// base.InitWindowData so they take the place of the base values.
        /// </summary>
        public override void InitWindowData()
        {
            base.InitWindowData();
            windowData.windowType = UIWindowType.PopUp;
            windowData.showMode = UIWindowShowMode.NeedBack;
            windowData.colliderMode = UIWindowColliderMode.Normal;
        }
    }
}
