/*
 * On entry, death disables full-body IK, freezes the hero, plays Dead and clears aiming. Outside
 * the editor it then sends an AbhimanyuDeath analytics event. The event carries the equipped
 * sword, bow and armour indices and levels plus STR, DEF and AGI points as JSON. It also carries
 * game time, level and mission numbers, and the hero's sword and arrow counters.
 */
using System.Collections.Generic;
using RootMotion.Dynamics;
using UnityEngine;
using UnityEngine.Analytics;

public class AsDeath : AsState
{
     public override void OnEnter()
    {
        base.OnEnter();

        m_abhimanyu.m_IK.enabled = false;
        m_abhimanyu.Freeze(true);
        m_animator.SetTrigger("Dead");
        m_animator.SetBool("Aiming", false);

        PlayerAnalytics pa = new PlayerAnalytics();
        pa.levelNo = GameData.Instance.plrLvlUpData.levelNo;
        pa.sword = GameData.Instance.inventorySystem.currentSwordProgress.modalIndex;
        pa.swordLvl = GameData.Instance.inventorySystem.currentSwordProgress.currentLevel;
        pa.bow = GameData.Instance.inventorySystem.currentBowProgress.modalIndex;
        pa.bowLvl = GameData.Instance.inventorySystem.currentBowProgress.currentLevel;
        pa.armour = GameData.Instance.inventorySystem.currentArmourProgress.modalIndex;
        pa.armourLvl = GameData.Instance.inventorySystem.currentArmourProgress.currentLevel;
        pa.str = GameData.Instance.GetAttributePoint(AttributeType.STR);
        pa.def = GameData.Instance.GetAttributePoint(AttributeType.DEF);
        pa.agi = GameData.Instance.GetAttributePoint(AttributeType.AGI);

        string json = JsonUtility.ToJson(pa);
        // In the editor the data is still built but nothing is sent.
        if(!Application.isEditor)
            Analytics.CustomEvent("AbhimanyuDeath",
            new Dictionary<string,object>{
                {"PlyrData", json},
                {"Time", SpawnManager.Instance.m_gameTime},
                {"LvlNo", GameData.Instance.missionsData.currentMissionData.levelNo},
                {"MisNo", GameData.Instance.missionsData.currentMissionData.missionNo},
                {"SwHit", Abhimanyu.Instance.m_swordsUsed},
                {"ArShot", Abhimanyu.Instance.m_arrowsShot}
            }
        );
    }
}
