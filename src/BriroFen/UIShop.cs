/*
 * Coin shop window. UpdateWindow rebuilds the grid from the coin configs by cloning the inactive
 * Grid/Item template. Each row's buy button checks diamonds before sending CG_CHARGE_BUY with the
 * page and the row index. Showing the shop also shows the top bar, and its HideWindow hides the
 * bar again.
 */
using UnityEngine;

namespace BriroFen
{
    /// <summary>
    /// Coin shop: one row per ConfigData.coinChargeConfigs entry, cloned from the Grid/Item
    /// template; each row buys its coins with diamonds through CG_CHARGE_BUY.
    /// </summary>
    public class UIShop : UIBaseWindow
    {
        private UIGrid grid;
        private GameObject itemTemplate;
        private int viewIndex = (int)ConfigData.ChargeTypeEnum.COIN;

        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_Shop;
            InitWindowData();
            base.InitWindowOnAwake();
            grid = GameUtility.FindDeepChild<UIGrid>(gameObject, "Grid");
            // Deactivated so the template is not displayed; it stays in the grid as the source for
            // clones.
            itemTemplate = GameUtility.FindDeepChild(gameObject, "Grid/Item").gameObject;
            itemTemplate.SetActive(false);
            UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "BtnClose").gameObject).onClick = delegate(GameObject go)
            {
                UIManager.GetInstance().ReturnWindow();
            };
        }

        public override void InitWindowData()
        {
            base.InitWindowData();
            windowData.windowType = UIWindowType.Normal;
            windowData.showMode = UIWindowShowMode.NeedBack;
        }

        public override void ShowWindow()
        {
            base.ShowWindow();
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_TopBar);
        }

        public override void HideWindow(System.Action action = null)
        {
            base.HideWindow(action);
            UIManager.GetInstance().HideWindow(WindowID.WindowID_TopBar);
        }

        /// <summary>
        /// The page is a ConfigData.ChargeTypeEnum value; only the coin page has goods.
        /// </summary>
        public void SetViewIndex(int index)
        {
            viewIndex = index;
        }

        /// <summary>
        /// ShowWindow does not call this, so the caller rebuilds the rows after showing the window
        /// or after SetViewIndex.
        /// </summary>
        public void UpdateWindow()
        {
            // Every clone is removed and the template is kept; any page other than coin then
            // leaves the grid empty.
            foreach (Transform row in grid.transform)
            {
                if (row.gameObject != itemTemplate)
                    Destroy(row.gameObject);
            }
            if (viewIndex == (int)ConfigData.ChargeTypeEnum.COIN)
            {
                for (int i = 0; i < ConfigData.instance.coinChargeConfigs.Count; i++)
                {
                    ConfigData.ShopItem goods = ConfigData.instance.GetShopItemByIndex(ConfigData.ChargeTypeEnum.COIN, i);
                    GameObject row = NGUITools.AddChild(grid.gameObject, itemTemplate);
                    row.SetActive(true);
                    GameUtility.FindDeepChild<UILabel>(row, "cnt").text = goods.chargeNum.ToString();
                    GameUtility.FindDeepChild<UILabel>(row, "cost").text = goods.costNum.ToString();
                    // Copied on each pass so each click handler keeps its own row index rather
                    // than the loop's final value.
                    int goodsId = i;
                    UIEventListener.Get(GameUtility.FindDeepChild(row, "BtnBuy").gameObject).onClick = delegate(GameObject go)
                    {
                        OnBuyClick(goodsId);
                    };
                }
            }
            grid.Reposition();
        }

        private void OnBuyClick(int goodsId)
        {
            // For example, a row costing 50 with 30 diamonds shows the not-enough message for 2
            // seconds and sends nothing.
            if (GameData.diamond < ConfigData.instance.GetShopItemByIndex(ConfigData.ChargeTypeEnum.COIN, goodsId).costNum)
            {
                UIManager.GetInstance().ShowMessageBox(OTManager.Get("your_diamond_not_enough"), 2f);
                return;
            }
            // GameData.diamond is not lowered here.
            Message.CG_CHARGE_BUY(viewIndex, goodsId);
        }
    }
}
