/*
 * A MonoBehaviour whose Start, Update and Main bodies are all empty, so it does nothing.
 */
using UnityEngine;

[System.Serializable]
public class guitextureScript : MonoBehaviour
{

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
