/*
 * Destroys its own GameObject once it falls below world y -9.
 */
using UnityEngine;

/// <summary>
/// 生成したボーサイを消す
/// </summary>
public class BonsaiDestroyer : MonoBehaviour
{
	public BonsaiDestroyer()
	{

	}
	
	void Update()
	{
		if(-9 > transform.position.y)
		{
			Destroy(gameObject);
		}
	}

}
