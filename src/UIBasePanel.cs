/*
 * Panel-level base that adds a lookup for the Canvas on the panel's own object to the component
 * setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBasePanel : UIBaseComponent
{
    public Canvas m_Canvas;
    public string Name;
    public bool isNeedBack = false;
    public UIBasePanel():base()
    {
    }

    public override void InitComponent()
    {
        base.InitComponent();
        m_Canvas = this.transform.GetComponent<Canvas>();
    }

}
