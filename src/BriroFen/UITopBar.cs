/*
 * Currency bar. Waking caches the coin, diamond, experience and honor labels, and each show copies
 * the GameData values into them. Later changes appear only when UpdateWindow is called again.
 */
using UnityEngine;

namespace BriroFen
{
    /// <summary>
    /// The bar of currencies shown over the car and skill screens.
    /// </summary>
    public class UITopBar : UIBaseWindow
    {
        private UILabel lblCoin;
        private UILabel lblDiamond;
        private UILabel lblExp;
        private UILabel lblHonor;

        public override void InitWindowOnAwake()
        {
            windowID = WindowID.WindowID_TopBar;
            InitWindowData();
            base.InitWindowOnAwake();
            lblCoin = GameUtility.FindDeepChild<UILabel>(gameObject, "Coin/cnt");
            lblDiamond = GameUtility.FindDeepChild<UILabel>(gameObject, "Diamond/cnt");
            lblExp = GameUtility.FindDeepChild<UILabel>(gameObject, "Exp/cnt");
            lblHonor = GameUtility.FindDeepChild<UILabel>(gameObject, "Honor/cnt");
        }

        public override void InitWindowData()
        {
            base.InitWindowData();
            windowData.windowType = UIWindowType.PopUp;
            // As a PopUp in DoNothing mode, it pushes no back entry when shown. It is also not
            // recorded to come back when a HideOther window hides it.
            windowData.showMode = UIWindowShowMode.DoNothing;
        }

        public override void ShowWindow()
        {
            base.ShowWindow();
            UpdateWindow();
        }

        public void UpdateWindow()
        {
            lblCoin.text = GameData.coin.ToString();
            lblDiamond.text = GameData.diamond.ToString();
            lblExp.text = GameData.exp.ToString();
            lblHonor.text = GameData.honor.ToString();
        }
    }
}
