/*
 * Positions the height meter, front background and cloud planes from one remaining fraction given
 * to SetGamePar. Each 1.0 of that fraction is 100 meter units, and each unit is 1.5 × heightScale
 * world units. Clouds fade in over the lowest 0.2 and fade out above 1.0.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 雲の管理をする
/// </summary>
public class CloudManager : MonoBehaviour
{
	/// <summary>
	/// 雲のplaneのプレハブ
	/// </summary>
	[SerializeField]
	private List<GameObject> CloudList;
	[SerializeField]
	private GameObject MeterRoot;
	[SerializeField]
	private GameObject CloudsRoot;
	[SerializeField]
	private TextMesh[] meters;

	[SerializeField]
	private GameObject FrontBg;

	[SerializeField]
	private AnimationCurve cloudOffsetCurve;	//横移動に味をつける

	public float heightScale = 1.0f;

	private float oldPercentage = 0;

	private int curCloudIdx = 0;

	public void SetGamePar(float remainingPercent)
	{
		UpdateMeter(remainingPercent);
		UpdateCloudAlpha(remainingPercent);
		recalculateCloudArea(remainingPercent);
	}

	private void UpdateMeter(float remainingPercent)
	{
		float heightMeter = remainingPercent * 100f;//m単位

		// Unary minus binds before %, so the offset wraps within (-4, 0]: 37 units gives -1,
		// putting the root at y -1.5 when heightScale is 1.
		MeterRoot.transform.position = new Vector3(0,-heightMeter % 4 * (1.5f * heightScale),0);
		if(FrontBg != null)
		{
			FrontBg.transform.position = new Vector3(0,-6 + -heightMeter * (1.5f * heightScale),0);
		}
		// Labels start at the multiple of 4 at or below the height, so 37 gives 36. Only values
		// divisible by 5, such as 40, stay visible.
		float baseMeter = Mathf.Floor(heightMeter / 4)*4;

		for(int i=0;i<meters.Length;i++)
		{
			int meter = Mathf.FloorToInt(baseMeter + i);

			if(meter % 5 == 0)
			{
				meters[i].gameObject.SetActive(true);
				meters[i].text = string.Format("{0}km", meter);
			}
			else
			{
				meters[i].gameObject.SetActive(false);
				meters[i].text = string.Empty;
			}
		}
	}

	private void recalculateCloudArea(float remainingPercent)
	{
		float cloudY = CloudsRoot.transform.position.y;
		// Snaps the cloud y from before the move to a multiple of 5 toward zero, so 12.3 gives 10.
		// Clouds are then placed at base -4, +1, +6 and so on, minus that old y.
		float baseY = cloudY - cloudY % 5f;
		// CloudList needs at least six entries, because activateCloud indexes it directly with i.
		int createCloudNum = 6;

		if(oldPercentage != remainingPercent)
		{
			Vector3 newPos = Vector3.zero;
			newPos.y = remainingPercent * 100f * (1.5f * heightScale);
			CloudsRoot.transform.position = newPos;

			for(int i=0;i<createCloudNum;i++)
			{
				float cloudNumY = baseY + (5f * i - 4f);
				float cloudMag = (cloudNumY % CloudList.Count) / CloudList.Count;

				activateCloud(i,true,cloudNumY - cloudY,cloudOffsetCurve.Evaluate(cloudMag),true);
			}
			oldPercentage = remainingPercent;
		}
	}

	private void activateCloud(int idx,bool visible,float y,float offset,bool force_offset = false)
	{
		CloudList[idx].transform.position = new Vector3(0,y,0);
		MeshRenderer mat = CloudList[idx].GetComponent<MeshRenderer>();
		if(force_offset)
		{
			mat.material.mainTextureOffset =  new Vector2(offset,0);
		}
		CloudList[idx].SetActive(visible);
	}


	private void UpdateCloudAlpha(float remainingPercent)
	{
		if(remainingPercent > 1)
		{
			// At 1.1, t is 0.5 and alpha is 0.5. At 1.2 and above, alpha clamps to 0.
			float t = (remainingPercent - 1) / 0.2f;
			SetCloudAlpha(Mathf.Clamp(1 - t,0,1));	
		}
		else if(remainingPercent < 0.2f)
		{
			float t = remainingPercent / 0.2f;
			SetCloudAlpha(Mathf.Clamp(t,0,1));
		}
		else
		{
			SetCloudAlpha(1);
		}
	}


	private void SetCloudAlpha(float a)
	{
		foreach(GameObject go in CloudList)
		{
			Renderer r = go.GetComponent<Renderer>();
			Color c = r.material.color;
			c.a = a;
			r.material.color = c;
		}
	}
}
