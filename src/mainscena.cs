using UnityEngine;

// Сцена боя: полная жизнь героя
public class mainscena : MonoBehaviour {

	public GameObject gShop;

	public int lifeHero=100; // жизнь героя без улучшений

	// Каждый уровень FeyHealt (улучшение 5 в магазине) добавляет 20 жизни
	public int GetMaxLife(){
		return lifeHero+20*gShop.GetComponent<shop>().UpgradeHero[5];
	}
}
