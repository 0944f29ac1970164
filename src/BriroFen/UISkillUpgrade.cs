/*
 * Lists upgradable props or skills as UISkillItem rows built from skillTemplate. SetViewIndex
 * chooses the view and slot and must be called before UpdateWindow. UpdateWindow rebuilds the grid
 * in a coroutine and can play an upgrade effect on each row whose id equals the passed index.
 * Showing the window also shows the top bar, and hiding it hides the top bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Protocol;

namespace BriroFen
{
    public class UISkillUpgrade:UIBaseWindow
    {
        GameObject btnClose;
        UIGrid skillGrid;
        UIScrollView scrollView;
        public GameObject skillTemplate;
        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_SkillUpgrade;
            base.InitWindowOnAwake();
            
            btnClose = GameUtility.FindDeepChild(gameObject,"BtnClose").gameObject;
            skillGrid = GameUtility.FindDeepChild<UIGrid>(gameObject,"ItemScrollView/UIGrid");
            scrollView = GameUtility.FindDeepChild<UIScrollView>(gameObject,"ItemScrollView");
            UIEventListener.Get(btnClose).onClick = (GameObject go) =>
            {
                UIManager.GetInstance().ReturnWindow();
            };
            InitWindowData();
        }

        public override void InitWindowData()
        {
            base.InitWindowData();
            windowData.showMode = UIWindowShowMode.HideOther;
            windowData.windowType = UIWindowType.Normal;
        }

        /// <summary>
        /// 1 lists GameData.propSkills and 2 lists the current car's skills. Any other value leaves
        /// only the grid's first child.
        /// </summary>
        int viewIndex = 0;
        /// <summary>
        /// Slot passed to every prop row in view 1.
        /// </summary>
        int slot = 0;
        public void SetViewIndex(int index,int slotIndex = 0)
        {
            viewIndex = index;
            slot = slotIndex;
        }

        /// <summary>
        /// With the default of -1 no upgrade effect plays in view 2, where only ids above 0 get
        /// rows.
        /// </summary>
        public void UpdateWindow(int index = -1)
        {
            StartCoroutine(FillSkillItem(index));
        }

        IEnumerator FillSkillItem(int index)
        {
            // Starts at 1, so the grid's first child is kept while every later row is removed.
            for (int i = 1; i < skillGrid.transform.childCount; i++)
            {
                GameObject.Destroy(skillGrid.transform.GetChild(i).gameObject);
            }
            skillGrid.GetComponent<UIGrid>().Reposition();
            yield return new WaitForEndOfFrame();
            if (viewIndex == 1)//道具
            {
                for (int i=0;i<GameData.propSkills.Count;i++)
                {
                    GameObject item = NGUITools.AddChild(skillGrid.gameObject, skillTemplate);
                    UISkillItem itemScript = item.GetComponent<UISkillItem>();
                    // Prop rows use kind 3 and the slot from SetViewIndex.
                    itemScript.InitItem(GameData.propSkills[i], 3, slot);
                    if (index == GameData.propSkills[i])
                    {
                        itemScript.PlayUpgradeEff();
                    }
                }
            }
            else if(viewIndex == 2)//技能
            {
                // Finds the entry in GameData.cars whose carId equals the current car's id. The
                // last match wins, and index 0 is used when none matches.
                int curIndex = 0;
                for(int i=0;i<GameData.cars.Count;i++)
                {
                    if(GameData.cars[i].carId == GameData.myCar.id)
                    {
                        curIndex = i;
                    }
                }

                // Equipped skills with an id above 0 get kind 1 and slot i+1, so skills 5, 0, 7
                // give rows for 5 in slot 1 and 7 in slot 3. The bag skills below get kind 2 and
                // slot 0.
                for (int i = 0; i < GameData.cars[curIndex].skills.Count; i++)
                {
                    if (GameData.cars[curIndex].skills[i] > 0)
                    {
                        GameObject item = NGUITools.AddChild(skillGrid.gameObject, skillTemplate);
                        UISkillItem itemScript = item.GetComponent<UISkillItem>();
                        itemScript.InitItem(GameData.cars[curIndex].skills[i], 1,i+1);
                        if (index == GameData.cars[curIndex].skills[i])
                        {
                            itemScript.PlayUpgradeEff();
                        }
                    }
                }
                for (int i = 0; i < GameData.cars[curIndex].bagSkills.Count;i++ )
                {
                    if (GameData.cars[curIndex].bagSkills[i] > 0)
                    {
                        GameObject item = NGUITools.AddChild(skillGrid.gameObject, skillTemplate);
                        UISkillItem itemScript = item.GetComponent<UISkillItem>();
                        itemScript.InitItem(GameData.cars[curIndex].bagSkills[i], 2, 0);
                        if (index == GameData.cars[curIndex].bagSkills[i])
                        {
                            itemScript.PlayUpgradeEff();
                        }
                    }
                }
            }
            // Repositioning after the new rows are added, then resetting the scroll view, shows
            // the list from its start.
            skillGrid.GetComponent<UIGrid>().Reposition();
            scrollView.ResetPosition();
            yield return 0;
        }

        public override void ShowWindow()
        {
            base.ShowWindow();
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_TopBar);
        }

        public override void HideWindow(Action action = null)
        {
            base.HideWindow(action);
            UIManager.GetInstance().HideWindow(WindowID.WindowID_TopBar);
        }
    }
}
