using UnityEngine;

// Бой: жизнь врага на уровне Global.livel / Global.pod_level и удары шаров по нему
public class battlegame : MonoBehaviour {

	public GameObject gShop;

	public int lifeEnemy=100;        // жизнь врага на первом уровне
	public int lifeEnemyLevel=50;    // прибавка за каждый уровень
	public int lifeEnemyPodLevel=20; // прибавка за каждый подуровень
	public int monetWin=50;          // монеты за победу

	public float LifeEnemy=0;

	public void inLevel(){
		LifeEnemy=lifeEnemy+lifeEnemyLevel*Global.livel+lifeEnemyPodLevel*Global.pod_level;
	}

	public void attack_fireball(int nRemoved, int id){
		attack(gShop.GetComponent<shop>().get_damage(id)*nRemoved);
	}

	public void attack_thunderbolt(float damage){
		attack(damage);
	}

	// Жизнь врага дошла до 0: победа, монеты, следующий подуровень и магазин
	void attack(float damage){
		if (LifeEnemy<=0) return;

		LifeEnemy-=damage;
		if (LifeEnemy<=0) {
			LifeEnemy=0;
			Global.num_monet+=monetWin;
			Global.pod_level++;
			Global.dialog_victory=1;
			gShop.SetActive(true);
		}
	}
}
