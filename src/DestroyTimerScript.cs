/*
 * Destroys its own GameObject once destroyAfter seconds of scaled frame time have added up, two by
 * default.
 */
using System;
using UnityEngine;

[Serializable]
public class DestroyTimerScript : MonoBehaviour
{
	public float destroyAfter = 2;

	private float timer;

	public DestroyTimerScript()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		timer += Time.deltaTime;
		if (destroyAfter <= timer)
		{
			Destroy(gameObject);
		}
	}
}
