/*
 * Hitting an "Enemy" while faster than it damages the enemy. Each ReduceHeal call costs 10 health,
 * so ten hits from 100 destroy the player and end the game.
 */
using UnityEngine;
using UnityEngine.UI;


public class Player : MonoBehaviour
{
	public float health = 100;
	public GameObject deadBody;
	public Image helthbar;
	float sliderValue;

	void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.tag == "Enemy")
		{
			if (other.gameObject.GetComponent<RCC_CarControllerV3>().speed < gameObject.GetComponent<RCC_CarControllerV3>().speed)
			{
				other.gameObject.GetComponent<Enemy>().ReduceHeal();
			}
		}
	}

	public void ReduceHeal()
	{
		health -= 10;
		// Example: health 70 gives a fill of 0.7.
		sliderValue = (health / 100);
		helthbar.fillAmount = sliderValue;
		if (health <= 0)
		{
			DestroyPlayer();
		}
	}

	void DestroyPlayer()
	{
		Instantiate(deadBody, gameObject.transform.position, Quaternion.identity);
		FindObjectOfType<GameManager>().GameOver();
		Destroy(gameObject);
	}
}
