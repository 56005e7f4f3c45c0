using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reuses instances of the boop text, score and bonus star prefabs instead of creating new ones.
/// </summary>
public static class SimplePool
{
	//Seconds a boop text or score stays on screen
	private const float LIFETIME = 1f;

	private static Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();
	private static Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

	public static void SpawnBoopText(GameObject prefab, string text, Color32 color, Transform parent, Vector3 pos, Quaternion rot)
	{
		GameObject obj = Spawn(prefab, parent);
		obj.transform.position = pos;
		obj.transform.rotation = rot;

		Text label = obj.GetComponentInChildren<Text>();
		label.text = text;
		label.color = color;

		GameController.instance.StartCoroutine(DespawnAfter(obj, false));
	}

	public static void SpawnScore(GameObject prefab, int value, Transform parent, Vector3 pos, Quaternion rot)
	{
		GameObject obj = Spawn(prefab, parent);
		obj.transform.rotation = rot;

		// Pos first: setting Score moves the score to it.
		ScoreAnimation score = obj.GetComponent<ScoreAnimation>();
		score.Pos = pos;
		score.Score = value;

		GameController.instance.StartCoroutine(DespawnAfter(obj, true));
	}

	public static void SpawnBonus(GameObject prefab, Transform parent)
	{
		// Releases the current star first, so the setter below can't despawn a reused instance.
		GameController.instance.Bonus = null;

		GameObject obj = Spawn(prefab, parent);
		obj.transform.localPosition = prefab.transform.localPosition;
		obj.transform.localRotation = prefab.transform.localRotation;

		GameController.instance.Bonus = obj;
	}

	public static void Despawn(GameObject obj)
	{
		if (!prefabOf.ContainsKey(obj))
		{
			Object.Destroy(obj);
			return;
		}

		Stack<GameObject> pool = pools[prefabOf[obj]];
		// Already back in its pool, e.g. the bonus star despawned at the result and again when replaced.
		if (pool.Contains(obj))
		{
			return;
		}

		obj.SetActive(false);
		pool.Push(obj);
	}

	private static GameObject Spawn(GameObject prefab, Transform parent)
	{
		if (!pools.ContainsKey(prefab))
		{
			pools.Add(prefab, new Stack<GameObject>());
		}

		// Pooled instances destroyed with their scene compare equal to null and are dropped.
		GameObject obj = null;
		while (obj == null && pools[prefab].Count > 0)
		{
			obj = pools[prefab].Pop();
		}

		if (obj == null)
		{
			obj = (GameObject)Object.Instantiate(prefab);
			prefabOf.Add(obj, prefab);
		}

		obj.transform.SetParent(parent);
		obj.SetActive(true);
		return obj;
	}

	private static IEnumerator DespawnAfter(GameObject obj, bool isScore)
	{
		yield return new WaitForSeconds(LIFETIME);
		Despawn(obj);

		// By now the score has flown to the HUD, whose label takes the new total.
		if (isScore)
		{
			GameController.instance.UI.UpdateScore();
		}
	}
}
