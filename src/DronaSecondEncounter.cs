/*
 * Holds lightning attack data set in the inspector: each entry has a name and a list of attack
 * position transforms. Start and Update are empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class DronaSecondEncounter : MonoBehaviour
{
    [System.Serializable]
    public struct LightningAttackData
    {
        public string name;
        public List<Transform> atkPos;
    }

    [SerializeField]
    public List<LightningAttackData> attackData;


    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
