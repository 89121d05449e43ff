/*
 * World-space health display for one Enemy. Show toggles it and fills the bars at once. Update
 * keeps health, and armour for armoured enemies, in step with the enemy's ratios while turning the
 * panel to face the main camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyHealthHUD : MonoBehaviour {	
	[SerializeField]
	private Slider healthBar;

	[SerializeField]
	private Slider armourBar;

	[SerializeField]
	private Text enemyLvl;

	[HideInInspector]
	public Enemy enemy;

 	public Color m_hpFull = Color.green;

 	public Color m_hpEmpty = Color.red;

 	public void SetEnemyLvl(int levelNo)
 	{
 		enemyLvl.text = string.Empty + levelNo;
 	}

	public void Show(bool show){
		gameObject.SetActive(show);
		if(show){
			healthBar.value = enemy.m_healthRatio;
			if(armourBar != null)
			{
				if(enemy.isArmour)
				{
					armourBar.gameObject.SetActive(true);
					armourBar.value = enemy.m_armourRatio;
				}
				else
				{
					armourBar.gameObject.SetActive(false);
				}
			}
		}
	}

	void Update(){
		if(enemy != null){
			healthBar.value = enemy.m_healthRatio;
			if(enemy.isArmour == true && armourBar != null)
				{
					armourBar.value = enemy.m_armourRatio;
				}
		}
	
		// Aligns the panel's forward and up with the camera's rotation, then zeroes roll so the
		// bars stay level.
		transform.LookAt(transform.position + Camera.main.transform.rotation * Vector3.forward, Camera.main.transform.rotation * Vector3.up);
		Vector3 eulerAngles = transform.eulerAngles;
		eulerAngles.z = 0;
		transform.eulerAngles = eulerAngles;
	}
}
