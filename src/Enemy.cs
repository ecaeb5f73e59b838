/*
 * The player's mirror: hitting the "Player" while faster costs the player 10 health. Each
 * ReduceHeal call costs the enemy 10 health, and at 0 its dead body takes its place.
 */
using UnityEngine;
using UnityEngine.UI;

public class Enemy : MonoBehaviour
{
	public float health = 100;
	public GameObject deadBody;
	public Image helthbar;
	float sliderValue;

	void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.tag == "Player")
		{
			if (other.gameObject.GetComponent<RCC_CarControllerV3>().speed < gameObject.GetComponent<RCC_CarControllerV3>().speed)
			{
				other.gameObject.GetComponent<Player>().ReduceHeal();
			}
		}
	}

	public void ReduceHeal()
	{
		health -= 10;
		sliderValue = (health / 100);
		helthbar.fillAmount = sliderValue;
		if (health <= 0)
		{
			DestroyEnemy();
		}
	}

	void DestroyEnemy()
	{
		Instantiate(deadBody, gameObject.transform.position, Quaternion.identity);
		Destroy(gameObject);
	}
}
