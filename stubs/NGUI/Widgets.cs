// NGUI replacement: widgets hold what they show (colour, text, texture); nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1, 1, 1, 1);
}

public class UISprite : UIWidget
{
}

public class UISlicedSprite : UISprite
{
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

// Sends functionName to target, or to its own object when target is null.
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	public void OnClick()
	{
		(target != null ? target : gameObject).SendMessage(functionName);
	}
}

// Puts its transform back where it was at Start.
public class UIDraggablePanel : MonoBehaviour
{
	private Vector3 m_startPosition;

	void Start()
	{
		m_startPosition = transform.localPosition;
	}

	public void ResetPosition()
	{
		transform.localPosition = m_startPosition;
	}
}
