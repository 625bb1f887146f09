// Stand-in for the ToJ outline UI effect and the Cartoon FX demo mover: empty components.
using UnityEngine;

public class ToJOutline : MonoBehaviour { }

public class CFX_Demo_Translate : MonoBehaviour { }
