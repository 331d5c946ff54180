/*
 * Settings that ChangeParameter applies to one button, where m_iIndex picks which created button
 * receives them.
 */
namespace GUI.Params
{
    using System;
    using System.Drawing;

    public struct STParamsButton
    {
        public int m_iIndex;

        public string m_strBtnText;
        public string m_strToolTipText;

        public bool m_bEnable;

        public Action m_ActButton;
        public bool m_bHide;
        public int m_relWidth;
        public Icon m_icon;
    }
}
