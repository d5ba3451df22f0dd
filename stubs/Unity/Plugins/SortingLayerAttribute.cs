// Stand-in for the editor helper that shows a sorting-layer popup for a string field in the
// inspector; at run time it is only a marker.
using UnityEngine;

public class SortingLayerAttribute : PropertyAttribute { }
