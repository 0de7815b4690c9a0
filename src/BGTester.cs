/*
 * Each frame sends meter/1000 as the background position, then adds incNum to meter.
 */
using UnityEngine;

public class BGTester : MonoBehaviour
{
	public int meter;//m単位で
	public int incNum;

	void Update()
	{
		NullableSingletonMonoBehaviour<BonSaiGame>.Instance.SetBackGroundPos(meter/ 1000f);
		meter += incNum;
	}

}
