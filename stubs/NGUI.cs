// Stand-in for NGUI's widgets: what the game's scripts set on them, kept for the host to show.
using System;
using System.Linq;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

public class UI2DSprite : MonoBehaviour { }

public class UIProgressBar : MonoBehaviour
{
	public float value;
}

// Lays the active children out in cells, maxPerLine to a row (0: one row).
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f, cellHeight = 200f;
	public int maxPerLine;

	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform.children.Where(c => c.gameObject.activeSelf))
		{
			int column = maxPerLine > 0 ? i % maxPerLine : i, row = maxPerLine > 0 ? i / maxPerLine : 0;
			child.localPosition = new Vector3(column * cellWidth, -row * cellHeight, 0);
			i++;
		}
	}
}

// Moves its object from `from` to `to` over `duration` seconds, reading both as they stand while it runs.
public class TweenPosition : MonoBehaviour
{
	public Vector3 from, to;
	public float duration = 1f;
	float elapsed = -1;

	public void PlayForward() { elapsed = 0; }

	void Update()
	{
		if (elapsed < 0) return;
		elapsed = Math.Min(elapsed + Time.deltaTime, duration);
		transform.localPosition = Vector3.Lerp(from, to, elapsed / duration);
	}
}
