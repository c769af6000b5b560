// Stand-in for the Pigeon Coop trail-effects plug-in: the scripts only hold trails, so it is empty.
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
    public class Trail : MonoBehaviour { }
}
