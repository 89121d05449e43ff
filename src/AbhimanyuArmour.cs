/*
 * Puts the equipped armour's materials on the hero's body and quiver meshes shortly after the
 * object is enabled. The coroutine waits 0.2 s, then until GameData is initialised and an armour
 * progress exists. That progress's modalIndex then picks one material for every body renderer and
 * one for the quiver.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AbhimanyuArmour : MonoBehaviour
{
    public Material[] armorMaterials;
    public Material[] quiverMaterials;

    public SkinnedMeshRenderer[] skinnedMesh;
    public MeshRenderer[] mesh;
    public MeshRenderer quiver;

    private ArmourProgress armourProgress;

    private void OnEnable()
    {
        StartCoroutine(SetArmoury());
    }

    IEnumerator SetArmoury()
    {
        yield return new WaitForSeconds(0.2f);

        while(!GameData.Instance.isInit)
            yield return null;

        armourProgress = GameData.Instance.inventorySystem.currentArmourProgress;

        while(armourProgress == null)
        {
            armourProgress = GameData.Instance.inventorySystem.currentArmourProgress;
            yield return null;
        }

        // modalIndex must be a valid index into both material arrays.
        int materialIndex = armourProgress.modalIndex;

        for (int i = 0; i < skinnedMesh.Length; i++){
            skinnedMesh[i].material = armorMaterials[materialIndex];
        }

        for (int i = 0; i < mesh.Length; i++){
            mesh[i].material = armorMaterials[materialIndex];
        }

        quiver.material = quiverMaterials[materialIndex];
    }
}
