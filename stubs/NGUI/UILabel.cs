// Stand-in for NGUI's label widget: holds its text.
public class UILabel : UnityEngine.MonoBehaviour {
	public string text;
}
