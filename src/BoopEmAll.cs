using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Boop 'Em All page: a card for every pet, in position order, and one for the game itself.
/// </summary>
public class BoopEmAll : MonoBehaviour
{
	[SerializeField]
	private GameObject petProfilePrefab;
	[SerializeField]
	private Transform content;

	private List<PetProfile> cards;

	public void EnterBoopEmAllPage()
	{
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}

		if (cards == null)
		{
			spawnCards();
		}
		else
		{
			for (int i = 0; i < cards.Count; i++)
			{
				cards[i].updateAvailablityState();
			}
		}

		GameController.instance.UI.ShowHomeButton();
	}

	public void ExitBoopEmAll()
	{
		gameObject.SetActive(false);
		GameController.instance.UI.ShowHomeScreen();
	}

	private void spawnCards()
	{
		cards = new List<PetProfile>();

		// A card's position is its pet's index in the carousel, which follows the inventory's order.
		List<string> keys = new List<string>(SaveLoad.Inventory.Characters.Keys);
		List<string> sorted = new List<string>(keys);
		sorted.Sort((a, b) => SaveLoad.Inventory.Characters[a].Position.CompareTo(SaveLoad.Inventory.Characters[b].Position));

		for (int i = 0; i < sorted.Count; i++)
		{
			addCard(sorted[i], keys.IndexOf(sorted[i]));
		}
		addCard(Constants.BOOP_THE_GAME_INSTA, -1);
	}

	private void addCard(string id, int position)
	{
		GameObject card = (GameObject)Instantiate(petProfilePrefab);
		card.name = id;
		card.transform.SetParent(content);
		card.transform.localScale = Vector3.one;

		PetProfile profile = card.GetComponent<PetProfile>();
		profile.Position = position;
		profile.Id = id;
		card.GetComponent<Button>().onClick.AddListener(profile.OnClick);

		cards.Add(profile);
	}
}
