// Stand-in for the Energy Bar Toolkit plug-in: a bar's current and maximum values and its fill colour.
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
    public int valueCurrent = 100;
    public int valueMax = 100;
}

namespace EnergyBarToolkit
{
    public class FilledRendererUGUI : MonoBehaviour
    {
        public Color spriteBarColor = Color.white;
    }
}
