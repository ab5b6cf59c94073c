/*
 * Serializable container holding a list of UIPanelPath entries.
 */
using System.Collections.Generic;

[System.Serializable]
public class UIPanelConfig
{
    public List<UIPanelPath> PanelPaths;
}
