/*
 * Keeps a first-in, first-out queue of messages received from the server and turns each one into
 * changes to shared game state and open windows. AddRecMsg appends a command id with its raw
 * payload, and each GetRecMsg call takes the oldest entry and branches on the command id. Each
 * branch decodes the payload into its matching protocol class, writes the results into static
 * stores such as GameData and TaskModuleData, and refreshes only the windows that are currently
 * active. The queue is the only state owned here, so it drains one message per GetRecMsg call and
 * needs that method called repeatedly.
 */
using UnityEngine;
using System.Collections.Generic;

public class MsgList
{
    /// <summary>
    /// Pairs a command id with its undecoded payload. In GetRecMsg, cmd selects the branch and data
    /// is passed unchanged to that branch's decode call.
    /// </summary>
    public class MsgStruct
    {
        public int cmd;
        public byte[] data;
    }
    /// <summary>
    /// Static, so every caller shares one queue. Adding at the tail and removing from the head
    /// keeps arrival order. For example, if a login reply is added and then a human-info message,
    /// the first GetRecMsg call handles the login and the second handles the human info.
    /// </summary>
    static LinkedList<MsgStruct> recMsgList = new LinkedList<MsgStruct>();
    /// <summary>
    /// Appends with no checks on msg or its fields. A null msg would still be queued, and GetRecMsg
    /// would remove it and then throw a NullReferenceException when it reads msg.cmd.
    /// </summary>
    public static void AddRecMsg(MsgStruct msg)
    {
        recMsgList.AddLast(msg);
    }
    /// <summary>
    /// Handles at most one message per call, always the oldest. A command id with no matching
    /// branch is still dequeued, with no effect.
    /// </summary>
    public static void GetRecMsg()
    {
        // An empty queue returns at once with nothing changed, so calling this on every update
        // while nothing has arrived has no effect.
        if (recMsgList.Count <= 0)
        {
            return;
        }
        // The head is taken off before its handler runs, so a handler that throws does not leave
        // it queued to be handled again.
        MsgStruct msg = recMsgList.First.Value;
        recMsgList.RemoveFirst();
        // Logs every dequeued command id, including ids that no branch below handles.
        Debug.Log("getRecMsg cmd = " + msg.cmd);

        // Every branch follows the same pattern: create the protocol object, call decode on
        // msg.data, then act on the decoded fields. For register replies, only the account-exists
        // failure code produces a visible result, a message box. Every other register code is
        // decoded and dropped.
        if (MsgType.GC_ASK_REGISTER == msg.cmd)
        {
            Protocol.CharacterProtocol.GC_ASK_REGISTER _ASK_REGISTER = new Protocol.CharacterProtocol.GC_ASK_REGISTER();
            _ASK_REGISTER.decode(msg.data);
            if (_ASK_REGISTER.errCode == GameDefine.ASK_REGISTER_FAIL_ACCOUNT_EXIST)
            {
                BriroFen.UILoginManager.GetInstance().ShowMessageBox(OTManager.Get("account_used"));
            }
        }
        else if (MsgType.GC_ASK_LOGIN == msg.cmd)
        {
            Protocol.CharacterProtocol.GC_ASK_LOGIN _ASK_LOGIN = new Protocol.CharacterProtocol.GC_ASK_LOGIN();
            _ASK_LOGIN.decode(msg.data);
            // Both success codes set isLoginOK and differ only in isFirstTimeLogin. Any errCode
            // other than these two is treated as a failure and falls into the else branch.
            if (_ASK_LOGIN.errCode == GameDefine.ASK_LOGIN_OK)
            {
                GameData.isLoginOK = true;
                GameData.isFirstTimeLogin = false;
            }
            else if (_ASK_LOGIN.errCode == GameDefine.ASK_LOGIN_OK_FIRSTTIME)
            {
                GameData.isLoginOK = true;
                GameData.isFirstTimeLogin = true;
            }
            else
            {
                GameData.isLoginOK = false;
                GameData.isFirstTimeLogin = false;
                // A failed login clears the stored local account and password. GC_HUMAN_INFO is
                // where they are filled in again from server data.
                GameData.localAccount = string.Empty;
                GameData.localPwd = string.Empty;

                // Only three failure codes have a message. Any other failure code still clears the
                // login state but shows no box.
                if (_ASK_LOGIN.errCode == GameDefine.ASK_LOGIN_FAIL_NO_ROLE)
                {
                    BriroFen.UILoginManager.GetInstance().ShowMessageBox(OTManager.Get("account_not_exist"));
                }
                else if (_ASK_LOGIN.errCode == GameDefine.ASK_LOGIN_FAIL_PWD_WRONG)
                {
                    BriroFen.UILoginManager.GetInstance().ShowMessageBox(OTManager.Get("password_error"));
                }
                else if (_ASK_LOGIN.errCode == GameDefine.ASK_LOGIN_FAIL_SERVER_FULL)
                {
                    BriroFen.UILoginManager.GetInstance().ShowMessageBox(OTManager.Get("server_overload"));
                }
                // The window-present test relies on Unity's object truth check, which is false for
                // a null or destroyed object, so isActiveAndEnabled is read only on a live window.
                // The same guard is used before every window call below. In this case, nothing
                // more happens while the manual input window is active. Otherwise the login button
                // window is shown again.
                if (BriroFen.UILoginManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Manul_Input) && BriroFen.UILoginManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Manul_Input).isActiveAndEnabled)
                { 
                }
                else
                {
                    BriroFen.UILoginManager.GetInstance().ShowWindow(BriroFen.WindowID.WindowID_Login_Btn, null);
                }
            }
        }
        else if (MsgType.GC_HUMAN_INFO == msg.cmd)
        {
            Protocol.CharacterProtocol.GC_HUMAN_INFO data = new Protocol.CharacterProtocol.GC_HUMAN_INFO();
            data.decode(msg.data);
            // Applies the server time first, then copies the full player profile into GameData
            // field by field.
            TimeManager.instance.SetSystemTime(data.serverTime);
            GameData.account = data.account;
            // Fills localAccount and localPwd from the server's values, restoring what the
            // login-failure branch clears.
            GameData.localAccount = data.account;
            GameData.localPwd = data.pwd;
            GameData.localAccType = data.accType;
            GameData.name = data.name;
            GameData.diamond = data.diamond;
            GameData.coin = data.coin;
            GameData.exp = data.exp;
            GameData.honor = data.honor;
            GameData.copyRecords = data.copyRecords;
            GameData.copyPlayCnts = data.copyPlayCnts;
            GameData.bagDB = data.bagDB;
            GameData.propSkills = data.propSkills;
            GameData.nowCarType = data.nowCarType;
            GameData.cars = data.cars;
            GameData.pkScore = data.pkScore;
            GameData.icon = data.icon;
            GameData.iconUrl = data.iconUrl;
            GameData.guideStep = data.guidStep;
            // NowTask is reset to 0 before Task is set from the received guide step, so the guide
            // starts at the first sub-step of that task.
            GameModel.getInstance().guide.NowTask = 0;
            GameModel.getInstance().guide.Task = GameData.guideStep;

            // Only an active main menu is refreshed here, with the argument true. A main menu that
            // is not active gets no update call from this message.
            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_MainMenu) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_MainMenu).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIMainMenu>(BriroFen.WindowID.WindowID_MainMenu).UpdateWindow(true);
            }
        }
        else if (MsgType.GC_CHANGE_NAME == msg.cmd)
        {
            Protocol.CharacterProtocol.GC_CHANGE_NAME data = new Protocol.CharacterProtocol.GC_CHANGE_NAME();
            data.decode(msg.data);
            // On success the new name is stored at once. The guide setup runs inside the callback
            // handed to HideWindow for the nickname window, not directly in this branch.
            if (data.errCode == GameDefine.ASK_CHANGE_NAME_OK)
            {
                GameData.name = data.name;
                BriroFen.UIManager.GetInstance().HideWindow(BriroFen.WindowID.WindowID_SETNickname, delegate() {

                    Guide guide = GameModel.getInstance().guide;
                    guide.Agreement = "Guide";
                    // Agreement is already set to "Guide" when this check runs. If guideStep is
                    // greater than the number of guide entries, the callback stops before Task,
                    // NowTask or TaskBool change and before the event is sent. For example,
                    // guideStep 5 with 4 entries returns, while 4 with 4 entries continues,
                    // because equality passes.
                    if (GameData.guideStep > guide.guideArray.Count)
                        return;

                    guide.Task = GameData.guideStep;
                    guide.NowTask = 0;
                    GameModel.getInstance().guide.TaskBool = true;
                    // The guide object is handed to the UIModelEvent component on the UI root. The
                    // Task, NowTask and TaskBool values set just above travel with it.
                    BriroFen.UIManager.GetInstance().UIRoot.GetComponent<UIModelEvent>().callbackEvent(guide);

                });
            }
            else if (data.errCode == GameDefine.ASK_CHANGE_NAME_FAIL_EXIST)
            {
                // Only the name-taken failure shows a message. Other failure codes change nothing.
                BriroFen.UIManager.GetInstance().ShowMessageBox(OTManager.Get("nickname_used"), 2);
            }
        }
        else if (MsgType.GC_NOW_CAR_INFO == msg.cmd)
        {
            Protocol.CharacterProtocol.GC_NOW_CAR_INFO data = new Protocol.CharacterProtocol.GC_NOW_CAR_INFO();
            data.decode(msg.data);
            // Stores the current car through GameData.SetNowCar, then refreshes each of the main
            // menu, skill inlay and car modify windows that is active. Car modify receives both
            // UpdateWindow and SignalUpdate.
            GameData.SetNowCar(data.car);

            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_MainMenu) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_MainMenu).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIMainMenu>(BriroFen.WindowID.WindowID_MainMenu).UpdateWindow(true);
            }

            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_SkillInlay) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_SkillInlay).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UISkillInlay>(BriroFen.WindowID.WindowID_SkillInlay).UpdateWindow();
            }

            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_CarModify) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_CarModify).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UICarModify>(BriroFen.WindowID.WindowID_CarModify).UpdateWindow();
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UICarModify>(BriroFen.WindowID.WindowID_CarModify).SignalUpdate();
            }

            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_CarModify) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_CarModify).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UICarModify>(BriroFen.WindowID.WindowID_CarModify).UpdateWindow();
            }
        }

        else if (MsgType.GC_BAG_INFO == msg.cmd)
        {
            Protocol.CharacterProtocol.GC_BAG_INFO data = new Protocol.CharacterProtocol.GC_BAG_INFO();
            data.decode(msg.data);
            // Replaces GameData.bagDB outright with the decoded bag, rather than merging it per
            // item.
            GameData.bagDB = data.bagDB;
        }

        else if (MsgType.GC_ASK_ACTIVE == msg.cmd)
        {
            Protocol.CharacterProtocol.GC_ASK_ACTIVE data = new Protocol.CharacterProtocol.GC_ASK_ACTIVE();
            data.decode(msg.data);
            // On success a guide event is sent to the UIModelEvent component on the UI root. Four
            // failure codes each map to their own message, and any other code has no effect.
            if (data.errCode == GameDefine.ASK_ACTIVE_OK)
            {
                GuideManager.instance.SendGuideEvent(BriroFen.UIManager.GetInstance().UIRoot.GetComponent<UIModelEvent>());
            }
            else if (data.errCode == GameDefine.ASK_ACTIVE_FAIL_WRONG_QRCODE)
            {              
                BriroFen.UIManager.GetInstance().ShowMessageBox(OTManager.Get("qrcode_error"), 2);
            }
            else if (data.errCode == GameDefine.ASK_ACTIVE_FAIL_ALREADY_USE)
            {                
                BriroFen.UIManager.GetInstance().ShowMessageBox(OTManager.Get("code_used"), 2);
            }
            else if (data.errCode == GameDefine.ASK_ACTIVE_FAIL_ACTIVED_TYPE)
            {
                BriroFen.UIManager.GetInstance().ShowMessageBox(OTManager.Get("car_activated"), 2);
            }
            else if (data.errCode == GameDefine.ASK_ACTIVE_FAIL_WRONG_CAR_TYPE)
            {
                BriroFen.UIManager.GetInstance().ShowMessageBox(OTManager.Get("car_need_activate"), 2);
            }
        }
        else if (MsgType.GC_DISCONNECT_NOTIFY == msg.cmd)
        {
            Protocol.CharacterProtocol.GC_DISCONNECT_NOTIFY data = new Protocol.CharacterProtocol.GC_DISCONNECT_NOTIFY();
            data.decode(msg.data);
            // Only two disconnect reasons produce a tip, but isLoginOK is cleared for every
            // reason, including ones with no tip.
            if (data.nReason == GameDefine.DISCONNECT_REASON_ANOTHER_CHAR_LOGIN)
            {                
                GameData.DoNetTipMsg(OTManager.Get("same_account_login_again"), false);
            }
            else if (data.nReason == GameDefine.DISCONNECT_REASON_ADMIN_KICK)
            {                
                GameData.DoNetTipMsg(OTManager.Get("kicked_login_again"), false);
            }
            GameData.isLoginOK = false;
        }

        else if (MsgType.GC_ASK_PLAY_GAME_REPLY == msg.cmd)
        {
            Protocol.CharacterProtocol.GC_ASK_PLAY_GAME_REPLY data = new Protocol.CharacterProtocol.GC_ASK_PLAY_GAME_REPLY();
            data.decode(msg.data);
            // Only the OK reply is acted on; any other reply value leaves everything unchanged.
            if (data.reply == GameDefine.ASK_PLAY_GAME_OK)
            {
                // The mission confirm and main menu windows are hidden only if they are active.
                // WaitingManager.StopWait then runs in every OK case.
                if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Mission_Confirm) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Mission_Confirm).isActiveAndEnabled)
                {
                    BriroFen.UIManager.GetInstance().HideWindow(BriroFen.WindowID.WindowID_Mission_Confirm, null);
                }

                if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_MainMenu) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_MainMenu).isActiveAndEnabled)
                {
                    BriroFen.UIManager.GetInstance().HideWindow(BriroFen.WindowID.WindowID_MainMenu, null);
                }
                WaitingManager.instance.StopWait();
                // If the gameplay scene is already loaded, the car placement window is shown and
                // the game restarts in place. Otherwise the gameplay scene is loaded with an empty
                // completion callback.
                if (GameData.sceneName == GameDefine.SceneNameGamePlay)
                {
                    BriroFen.UIManager.GetInstance().ShowWindow(BriroFen.WindowID.WindowID_CarPlace);
                    GameAttribute.gameAttribute.RestartGame();
                }
                else
                {
                    BriroFen.GameMonoHelper.GetInstance().LoadGameScene(GameDefine.SceneNameGamePlay, delegate() { });
                }
            }
        }

        else if (MsgType.GC_PLAY_GAME_RESULT == msg.cmd)
        {
            Protocol.CharacterProtocol.GC_PLAY_GAME_RESULT data = new Protocol.CharacterProtocol.GC_PLAY_GAME_RESULT();
            data.decode(msg.data);
            // The server's taskId is one higher than the index used for records and play counts.
            // For example, taskId 3 writes index 2. A taskId of 0 would pass index -1.
            GameData.SetMapLevelRecord(data.taskId - 1, data.copyRecordValue);
            GameData.SetLevelPlayCnt(data.taskId - 1, data.playCntValue);
            // Adds this message's coin, exp and honor to the current totals. GC_CAR_UP_RESULT, by
            // contrast, overwrites the totals with the values it receives.
            GameData.coin += data.coin;
            GameData.exp += data.exp;
            GameData.honor += data.honor;
            Debug.Log("GetGtgmplay");
            // In PK mode no match result window is opened here. The PK result is shown when
            // GC_PK_SEND_SUCCESS arrives.
            if(GameData.gameMode!= GameDefine.GameModePK)
            {
                BriroFen.UIManager.GetInstance().ShowWindow(BriroFen.WindowID.WindowID_MatchResult, null);
                // The copy record and reward amounts come from this message. Success, record and
                // task data come from GameAttribute and GameData, and the task config is looked up
                // by GameData.GameTaskId, not by data.taskId.
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIMatchResult>(BriroFen.WindowID.WindowID_MatchResult).SetMatchResult(GameAttribute.gameAttribute.isSuccess, ConfigData.instance.taskConfigs[GameData.GameTaskId].type, GameData.taskDatas, data.copyRecordValue, GameAttribute.gameAttribute.record, data.coin, data.exp, data.honor, data.items, BriroFen.WindowID.WindowID_Risk);
            }          

            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_CarModify) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_CarModify).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UICarModify>(BriroFen.WindowID.WindowID_CarModify).UpdateWindow();
            }

            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_TopBar) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_TopBar).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UITopBar>(BriroFen.WindowID.WindowID_TopBar).UpdateWindow();
            }
        }

        else if (MsgType.GC_CAR_UP_RESULT == msg.cmd)
        { 
            Protocol.CharacterProtocol.GC_CAR_UP_RESULT data = new Protocol.CharacterProtocol.GC_CAR_UP_RESULT();
            data.decode(msg.data);
            Debug.Log("type = " + data.type);
            // Coin, exp and honor are assigned as totals, replacing the current values rather than
            // adding to them.
            GameData.coin = data.coin;
            GameData.exp = data.exp;
            GameData.honor = data.honor;
            // Type 1 shows the "level_up" text with SOUND_CAR_UP. Any other type value shows the
            // "evolve_success" text with SOUND_CAR_TUPO.
            if (data.type == 1)
            {
                BriroFen.UIManager.GetInstance().ShowMessageBox(OTManager.Get("level_up"),new Vector3(0,-100,0),2);
                SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_CAR_UP);
            }
            else
            {
                BriroFen.UIManager.GetInstance().ShowMessageBox(OTManager.Get("evolve_success"),new Vector3(0,-100,0),2);
                SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_CAR_TUPO);
            }
            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_CarModify) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_CarModify).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UICarModify>(BriroFen.WindowID.WindowID_CarModify).UpdateWindow();
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UICarModify>(BriroFen.WindowID.WindowID_CarModify).SignalUpdate();
            }

            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_TopBar) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_TopBar).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UITopBar>(BriroFen.WindowID.WindowID_TopBar).UpdateWindow();
            }
        }

        else if (MsgType.GC_SKILL_LV_UP_RESULT == msg.cmd)
        { 
            Protocol.CharacterProtocol.GC_SKILL_LV_UP_RESULT data = new Protocol.CharacterProtocol.GC_SKILL_LV_UP_RESULT();
            data.decode(msg.data);
            // Type 1 writes a skill on the current car, and type 2 writes a bag skill on the
            // current car. Any other value, including 0 or 3, goes to SetPropSkill. All three use
            // the same skillIndex and skillId.
            if (data.type == 1)
            {
                GameData.SetNowCarSkill(data.skillIndex, data.skillId);
            }
            else if (data.type == 2)
            {
                GameData.SetNowCarBagSkill(data.skillIndex, data.skillId);
            }
            else
            {
                GameData.SetPropSkill(data.skillIndex, data.skillId);
            }
            // The coin total is replaced, not adjusted, after the skill is written.
            GameData.coin = data.coin;

            // The skill-up sound plays only when the skill upgrade window is active. An upgrade
            // confirmed while that window is closed is silent.
            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_SkillUpgrade) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_SkillUpgrade).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UISkillUpgrade>(BriroFen.WindowID.WindowID_SkillUpgrade).UpdateWindow(data.skillId);
                SoundManager.instance.PlayingSound(SoundManager.SoundType.SOUND_SKILL_UP);
            }

            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_TopBar) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_TopBar).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UITopBar>(BriroFen.WindowID.WindowID_TopBar).UpdateWindow();
            }
        }

        else if (MsgType.GC_CAR_USE_RESULT == msg.cmd)
        { 
            Protocol.CharacterProtocol.GC_CAR_USE_RESULT data = new Protocol.CharacterProtocol.GC_CAR_USE_RESULT();
            data.decode(msg.data);
            // Only the car type changes here. The main menu refresh passes false, unlike the true
            // passed after GC_HUMAN_INFO and GC_NOW_CAR_INFO.
            GameData.nowCarType = data.carType;
            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_MainMenu) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_MainMenu).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIMainMenu>(BriroFen.WindowID.WindowID_MainMenu).UpdateWindow(false);
            }
        }

        else if (MsgType.GC_CHANGE_ICON == msg.cmd)
        { 
            Protocol.CharacterProtocol.GC_CHANGE_ICON data = new Protocol.CharacterProtocol.GC_CHANGE_ICON();
            data.decode(msg.data);
            GameData.icon = data.icon;
            GameData.iconUrl = data.iconUrl;

            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_MainMenu) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_MainMenu).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIMainMenu>(BriroFen.WindowID.WindowID_MainMenu).ShowHeadImg();
            }
            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Setup) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Setup).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UISetup>(BriroFen.WindowID.WindowID_Setup).ShowHeadImg();
            }
        }

        else if (MsgType.GC_HUMAN_RESOURCE_CHANGE == msg.cmd)
        {
            Protocol.CharacterProtocol.GC_HUMAN_RESOURCE_CHANGE data = new Protocol.CharacterProtocol.GC_HUMAN_RESOURCE_CHANGE();
            data.decode(msg.data);
            // Each item changes state according to its id. The four currency ids add their signed
            // cnt to the GameData totals. Any other id goes to the bag: a positive cnt adds, and
            // zero or negative deletes the negated amount. For example, cnt 5 calls AddBagItem(id,
            // 5), cnt -3 calls DelBagItem(id, 3), and cnt 0 calls DelBagItem(id, 0).
            for (int i = 0; i < data.items.Count; i++)
            {
                if (data.items[i].itemId == GameDefine.ItemIdCoin)
                {
                    GameData.coin += data.items[i].cnt;
                }
                else if (data.items[i].itemId == GameDefine.ItemIdDiamond)
                {
                    GameData.diamond += data.items[i].cnt;
                }
                else if (data.items[i].itemId == GameDefine.ItemIdExp)
                {
                    GameData.exp += data.items[i].cnt;
                }
                else if (data.items[i].itemId == GameDefine.ItemIdHonor)
                {
                    GameData.honor += data.items[i].cnt;
                }
                else
                {
                    if (data.items[i].cnt > 0)
                    {
                        GameData.AddBagItem(data.items[i].itemId, data.items[i].cnt);
                    }
                    else
                    {
                        GameData.DelBagItem(data.items[i].itemId, -data.items[i].cnt);
                    }
                }
            }

            // All items are applied above before opType is checked, so opType only controls what
            // is displayed afterwards, not whether the resources change.
            if (data.opType == GameDefine.HUMAN_RESOURCE_OPTYPE_PLAY_GAME)
            {
            }
            else if (data.opType == GameDefine.HUMAN_RESOURCE_OPTYPE_SKILL_COMPOUND)
            {
                BriroFen.UIManager.GetInstance().ShowMessageBox(OTManager.Get("skill_compound_success"),1.5f);
            }
            else if (data.opType == GameDefine.HUMAN_RESOURCE_OPTYPE_GET_TASK_REWARD)
            {
                // For task rewards, every item is queued for display, including zero or negative
                // counts. The next branch filters these out.
                for (int i = 0; i < data.items.Count; i++)
                {
                    BriroFen.UIManager.GetInstance().AddShowRewardData(data.items[i].itemId, data.items[i].cnt);
                }
            }
            else if (data.opType == GameDefine.HUMAN_RESOURCE_OPTYPE_GET_BILLBOARD_REWARD || data.opType == GameDefine.HUMAN_RESOURCE_OPTYPE_GET_DAILY_SIGN || data.opType == GameDefine.HUMAN_RESOURCE_OPTYPE_NEW_SING)
            {
                // Billboard rewards, daily sign and the NEW_SING type share this path, which
                // queues only items with a positive count.
                for (int i = 0; i < data.items.Count; i++)
                {
                    if (data.items[i].cnt > 0)
                    {
                        BriroFen.UIManager.GetInstance().AddShowRewardData(data.items[i].itemId, data.items[i].cnt);
                    }
                }
            }
            else if (data.opType == GameDefine.HUMAN_RESOURCE_OPTYPE_CHARGE_BUY_COIN)
            {
                for (int i = 0; i < data.items.Count; i++)
                {
                    Protocol.PBagItem item = data.items[i];
                    // Stops at the first positive item whose id equals 1. At most one reward entry
                    // is shown, even if several items match.
                    if (item.cnt > 0 && item.itemId == 1)
                    {
                        BriroFen.UIManager.GetInstance().AddShowRewardData(item.itemId, item.cnt);
                        break;
                    }
                }
                if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_TopBar) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_TopBar).isActiveAndEnabled)
                {
                    BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UITopBar>(BriroFen.WindowID.WindowID_TopBar).UpdateWindow();
                }
            }
            else if (data.opType == GameDefine.HUMAN_RESOURCE_OPTYPE_GET_JD_REWARD)
            {
                for (int i = 0; i < data.items.Count; i++)
                {
                    Protocol.PBagItem item = data.items[i];
                    if (item.cnt > 0 )
                    {
                        BriroFen.UIManager.GetInstance().AddShowRewardData(item.itemId, item.cnt);
                    }
                }
                // After queuing the positive items, an active main menu is refreshed with true.
                if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_MainMenu) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_MainMenu).isActiveAndEnabled)
                {
                    BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIMainMenu>(BriroFen.WindowID.WindowID_MainMenu).UpdateWindow(true);
                }
            }
        }
        else if (MsgType.GC_ASK_PK_MATCHING == msg.cmd)
        {
            Protocol.PKProtocol.GC_ASK_PK_MATCHING data = new Protocol.PKProtocol.GC_ASK_PK_MATCHING();
            data.decode(msg.data);
            // The match data is applied only while the PK window is active. Otherwise the decoded
            // match is dropped, and isPKRobot and pkEnemyReady keep their old values.
            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_PK) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_PK).isActiveAndEnabled)
            {
                GameData.isPKRobot = data.isRobot;
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIPK>(BriroFen.WindowID.WindowID_PK).ShowEnemyInf(data.pkName, data.pkCarId, data.pkScore, data.pkCarSkills);
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIPK>(BriroFen.WindowID.WindowID_PK).isMatched = true;
                // Marks the opponent as not ready at match time. GC_START_PK later sets the flag
                // to true, so that message must arrive after this one to take effect.
                GameData.pkEnemyReady = false;
            }           
        }
        else if (MsgType.GC_PK_SEND_POS == msg.cmd)
        {
            Protocol.PKProtocol.GC_PK_SEND_POS data = new Protocol.PKProtocol.GC_PK_SEND_POS();
            data.decode(msg.data);
            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Matching_PK) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Matching_PK).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIMatchingPK>(BriroFen.WindowID.WindowID_Matching_PK).UpdateEnemyDis(data.pkDis);
            }
        }
        else if (MsgType.GC_PK_FIRE_MISSILE == msg.cmd)
        {
            // No payload is decoded. The command id alone triggers EnemyFire on the active PK
            // matching window.
            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Matching_PK) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Matching_PK).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIMatchingPK>(BriroFen.WindowID.WindowID_Matching_PK).EnemyFire();
            }
        }
        else if (MsgType.GC_UP_MISSILE_RESULT == msg.cmd)
        {
            Protocol.PKProtocol.GC_UP_MISSILE_RESULT data = new Protocol.PKProtocol.GC_UP_MISSILE_RESULT();
            data.decode(msg.data);
            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Matching_PK) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Matching_PK).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIMatchingPK>(BriroFen.WindowID.WindowID_Matching_PK).HitEnemy(data.isHit);
            }
        }
        else if (MsgType.GC_PK_SEND_SUCCESS == msg.cmd)
        {
            Protocol.PKProtocol.GC_PK_SEND_SUCCESS data = new Protocol.PKProtocol.GC_PK_SEND_SUCCESS();
            data.decode(msg.data);
            // The old score is kept before it is overwritten so the change can be reported. For
            // example, old 100 and new 112 pass "12", while old 100 and new 90 pass "-10".
            int oldScore = GameData.pkScore;
            GameData.pkScore = data.pkScore;
            // Outside the gameplay scene, only the score change is reported in a message box.
            // Inside it, the match result window is shown, the game is marked over and judged, and
            // the PK result is set using the old score.
            if (GameData.sceneName != GameDefine.SceneNameGamePlay)
            {
                BriroFen.UIManager.GetInstance().ShowMessageBox(OTManager.Get("give_up_pk_tips", (GameData.pkScore - oldScore).ToString()),2);
            }
            else
            {
                BriroFen.UIManager.GetInstance().ShowWindow(BriroFen.WindowID.WindowID_MatchResult, null);
                GameAttribute.gameAttribute.isOver = true;
                // Only isWin equal to 1 counts as a win. Any other value, including 2, is passed
                // as false.
                GameAttribute.gameAttribute.JugeGameIsSuccess(false, data.isWin == 1 ? true : false);
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIMatchResult>(BriroFen.WindowID.WindowID_MatchResult).SetPKResult(data.isWin, oldScore);
            }
        }
        else if (MsgType.GC_START_PK == msg.cmd)
        {
            GameData.pkEnemyReady = true;
        }
        else if (MsgType.GC_FRIEND_LIST == msg.cmd)
        {
            Protocol.RelationProtocol.GC_FRIEND_LIST data = new Protocol.RelationProtocol.GC_FRIEND_LIST();
            data.decode(msg.data);
            // Type 0 replaces the stored friend list and refreshes an active friend window. Type 1
            // does nothing. Types 2 and 3 go to an active add-friend window along with their type.
            // Any other type is ignored.
            if (data.type == 0)
            {
                GameData.friends = data.friends;
                if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Friend) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Friend).isActiveAndEnabled)
                {
                    BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIFriend>(BriroFen.WindowID.WindowID_Friend).UpdateView();
                }
            }
            else if (data.type == 1)
            {
            }
            else if (data.type == 2 || data.type == 3)
            {
                if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_AddFriend) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_AddFriend).isActiveAndEnabled)
                {
                    BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIAddFriend>(BriroFen.WindowID.WindowID_AddFriend).UpdateView(data.friends, data.type);
                }
            }
        }
        else if (MsgType.GC_FRIEND_OP == msg.cmd)
        {
            Protocol.RelationProtocol.GC_FRIEND_OP data = new Protocol.RelationProtocol.GC_FRIEND_OP();
            data.decode(msg.data);
            // Each errCode has its own branch. A code with no branch here, such as 7, is decoded
            // and ignored.
            if (data.errCode == 1)
            {
                if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_AddFriend) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_AddFriend).isActiveAndEnabled)
                {
                    // Passes null with type 3 to the add-friend view, using the same view call
                    // that GC_FRIEND_LIST uses for list types 2 and 3.
                    BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIAddFriend>(BriroFen.WindowID.WindowID_AddFriend).UpdateView(null, 3);
                }

            }
            else if (data.errCode == 2)
            {                
                BriroFen.UIManager.GetInstance().ShowMessageBox(OTManager.Get("add_friend_tips_1", data.name), 1.5f);
                if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_AddFriend) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_AddFriend).isActiveAndEnabled)
                {
                    BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIAddFriend>(BriroFen.WindowID.WindowID_AddFriend).UpdateAddFriendItem(data.name);
                }      
            }
            else if (data.errCode == 3)
            {
                BriroFen.UIManager.GetInstance().ShowMessageBox(OTManager.Get("add_friend_tips_2"), 1.5f);
            }
            else if (data.errCode == 4)
            {
                BriroFen.UIManager.GetInstance().ShowMessageBox(OTManager.Get("add_friend_tips_3"), 1.5f);
            }
            else if (data.errCode == 5)
            {
                BriroFen.UIManager.GetInstance().ShowTipsView(OTManager.Get("add_friend_tips_4", data.name), 2);
                
            }
            else if (data.errCode == 6)
            {                
                BriroFen.UIManager.GetInstance().ShowTipsView(OTManager.Get("add_friend_tips_5", data.name), 2);
            }
            else if (data.errCode == 10)
            {
                // This code acts only while the friend request window is active. The first name in
                // beAddedList that equals data.name is removed and the loop breaks, so at most one
                // entry goes even if the name is listed twice. The view refresh and message run
                // whether or not a name matched.
                if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_FriendRequest) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_FriendRequest).isActiveAndEnabled)
                {
                    for (int i = 0; i < GameData.beAddedList.Count; i++)
                    {
                        if (data.name == GameData.beAddedList[i])
                        {
                            GameData.beAddedList.RemoveAt(i);
                            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_MainMenu) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_MainMenu).isActiveAndEnabled)
                            {
                                // Removing a pending request may change the friend icon, so an
                                // active main menu redraws it right away.
                                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIMainMenu>(BriroFen.WindowID.WindowID_MainMenu).ShowFriendIcon();
                            }
                            break;
                        }
                    }
                    BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIFriendRequest>(BriroFen.WindowID.WindowID_FriendRequest).UpdateView();
                    BriroFen.UIManager.GetInstance().ShowMessageBox(OTManager.Get("add_friend_tips_6"), 1.5f);
                }
            }
            else if (data.errCode == 12)
            {
                // Appends without a duplicate check, so a repeated request adds the same name
                // again. Sets the blink flag before any active main menu redraws the icon.
                GameData.beAddedList.Add(data.name);
                BriroFen.UIManager.GetInstance().ShowTipsView(OTManager.Get("add_friend_tips_7", data.name), 2);
                GameData.isFriendIconBlink = true;
                if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_MainMenu) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_MainMenu).isActiveAndEnabled)
                {
                    BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIMainMenu>(BriroFen.WindowID.WindowID_MainMenu).ShowFriendIcon();
                }
            }
            else if (data.errCode == 11)
            {
                BriroFen.UIManager.GetInstance().ShowMessageBox(OTManager.Get("add_friend_tips_8"), 1.5f);
            }
        }
        else if (MsgType.GC_FRIEND_ADD_TIP == msg.cmd)
        {
            Protocol.RelationProtocol.GC_FRIEND_ADD_TIP data = new Protocol.RelationProtocol.GC_FRIEND_ADD_TIP();
            data.decode(msg.data);
            // Replaces the whole pending list with the decoded names, unlike errCode 12, which
            // appends one name. The blink flag is set even if the list is empty.
            GameData.beAddedList = data.names;
            GameData.isFriendIconBlink = true;
            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_MainMenu) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_MainMenu).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIMainMenu>(BriroFen.WindowID.WindowID_MainMenu).ShowFriendIcon();
            }
        }
        else if (MsgType.GC_FRIEND_MAPLEVEL_PROGRESS_LIST == msg.cmd)
        {
            Protocol.RelationProtocol.GC_FRIEND_MAPLEVEL_PROGRESS_LIST data = new Protocol.RelationProtocol.GC_FRIEND_MAPLEVEL_PROGRESS_LIST();
            data.decode(msg.data);
            // Stores the whole decoded message object, not a field copied from it.
            GameData.friendProgress = data;
        }
        else if (MsgType.GC_BILLBOARD_LIST == msg.cmd)
        {
            Protocol.RankProtocol.GC_BILLBOARD_LIST data = new Protocol.RankProtocol.GC_BILLBOARD_LIST();
            data.decode(msg.data);
            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Rank) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Rank).isActiveAndEnabled)
            {
                // The billboard list is not stored. Only an active rank window receives the type,
                // members and own rank, so a list that arrives while the window is closed is
                // dropped.
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIRank>(BriroFen.WindowID.WindowID_Rank).UpdateView(data.type,data.membs,data.myRank);
            }
        }
        else if (MsgType.GC_GET_BILLBOARD_REWARD == msg.cmd)
        {
            Protocol.RankProtocol.GC_GET_BILLBOARD_REWARD data = new Protocol.RankProtocol.GC_GET_BILLBOARD_REWARD();
            data.decode(msg.data);
            // The reward status is stored before the rank window refreshes, so it is kept even
            // when that window is closed.
            GameData.SetRankRewardStatus(data.type,data.myRank,data.rewardStatus);
            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Rank) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Rank).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIRank>(BriroFen.WindowID.WindowID_Rank).UpdateRewardStatus(data.type, data.myRank, data.rewardStatus);
            }
        }
        else if (MsgType.GC_TASK_LIST == msg.cmd)
        {
            Protocol.TaskProtocol.GC_TASK_LIST data = new Protocol.TaskProtocol.GC_TASK_LIST();
            data.decode(msg.data);
            // ResetData runs before UpdateTaskList for the same type. Reversing the order would
            // wipe the tasks that were just loaded.
            TaskModuleData.ResetData(data.type);
            TaskModuleData.UpdateTaskList(data.tasks,data.type);

            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Achievement) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Achievement).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIAchievement>(BriroFen.WindowID.WindowID_Achievement).UpdateTask();
            }
        }
        else if (MsgType.GC_UPDATE_TASK == msg.cmd)
        {
            Protocol.TaskProtocol.GC_UPDATE_TASK data = new Protocol.TaskProtocol.GC_UPDATE_TASK();
            data.decode(msg.data);
            // The four-argument overload updates a single task's value and status. The reward
            // reply below uses a three-argument form with no value.
            TaskModuleData.UpdateTaskList(data.type, data.taskID, data.taskValue, data.status);
            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Achievement) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Achievement).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIAchievement>(BriroFen.WindowID.WindowID_Achievement).UpdateTask();
            }
        }
        else if (MsgType.GC_GET_TASK_REWARD == msg.cmd)
        {
            Protocol.TaskProtocol.GC_GET_TASK_REWARD data = new Protocol.TaskProtocol.GC_GET_TASK_REWARD();
            data.decode(msg.data);
            TaskModuleData.UpdateTaskList(data.type, data.taskID, data.status);
            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Achievement) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Achievement).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIAchievement>(BriroFen.WindowID.WindowID_Achievement).UpdateTask();
            }
            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_TopBar) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_TopBar).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UITopBar>(BriroFen.WindowID.WindowID_TopBar).UpdateWindow();
            }
        }
        else if (MsgType.GC_ACTIVITY_TYPE_LIST == msg.cmd)
        {
            Protocol.ActivityProtocol.GC_ACTIVITY_TYPE_LIST data = new Protocol.ActivityProtocol.GC_ACTIVITY_TYPE_LIST();
            data.decode(msg.data);
            // Activity types are always stored. Only the hot marker on an active main menu is
            // refreshed.
            GameData.activityTypes = data.types;
            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_MainMenu) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_MainMenu).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIMainMenu>(BriroFen.WindowID.WindowID_MainMenu).UpdateActivityIconHot();
            }
        }
        else if (MsgType.GC_ACTIVITY_LIST == msg.cmd)
        {
            Protocol.ActivityProtocol.GC_ACTIVITY_LIST data = new Protocol.ActivityProtocol.GC_ACTIVITY_LIST();
            data.decode(msg.data);
            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Activity) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Activity).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIActivity>(BriroFen.WindowID.WindowID_Activity).UpdateView(data.type,data.actItems);
            }
        }
        else if (MsgType.GC_ACTIVITY_SIGN_ON == msg.cmd)
        {
            Protocol.ActivityProtocol.GC_ACTIVITY_SIGN_ON data = new Protocol.ActivityProtocol.GC_ACTIVITY_SIGN_ON();
            data.decode(msg.data);
            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Activity) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_Activity).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIActivity>(BriroFen.WindowID.WindowID_Activity).UpdateRewardItemStatus(data.type, data.dayId, data.status);
            }
        }
        else if (MsgType.GC_SET_GUIDSTEP == msg.cmd)
        {
            Protocol.GuideProtocal.GC_SET_GUIDSTEP data = new Protocol.GuideProtocal.GC_SET_GUIDSTEP();
            data.decode(msg.data);
            // Only GameData.guideStep changes. Unlike GC_HUMAN_INFO, this does not touch the
            // guide's Task or NowTask.
            GameData.guideStep = data.step;
        }
        else if (MsgType.GC_JD_REWARD == msg.cmd)
        {
            Protocol.CharacterProtocol.GC_JD_REWARD data = new Protocol.CharacterProtocol.GC_JD_REWARD();
            data.decode(msg.data);
            // The flag is stored first, so an active main menu's ShowJDIcon reads the new value.
            GameData.isJDBuy = data.isJDBuy;
            if (BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_MainMenu) && BriroFen.UIManager.GetInstance().GetGameWindow(BriroFen.WindowID.WindowID_MainMenu).isActiveAndEnabled)
            {
                BriroFen.UIManager.GetInstance().GetGameWindowScript<BriroFen.UIMainMenu>(BriroFen.WindowID.WindowID_MainMenu).ShowJDIcon();
            }
        }
    }
}
