/*
 * Reverses the horizontal direction of any RoofCrawler that enters this trigger.
 */
using UnityEngine;

public class CrawlerUpReturn : MonoBehaviour 
{
	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.GetComponent<RoofCrawler> () != null)
		{
			collision.GetComponent<RoofCrawler> ().dirX *= -1.0f;
		}
	}
}
