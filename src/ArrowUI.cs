/*
 * Fills the detail panel for the selected arrow, showing damage and elemental values from its
 * progress record scaled by the player's arrow base damage. The duration panel is hidden for
 * arrows with no element.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowUI : SchematicsSelectedUI
{

    public Text damage;
    public Text elementalDamage;
    public Text elementalDamageDuration;
    public GameObject durationPanel;
    [HideInInspector]
    public ArrowProgress arrowProgress;
    [HideInInspector]
    public ArrowSchematics arrowSchematics;

    public override void SetValue()
    {
        base.SetValue(arrowProgress,arrowSchematics);

        // Unlike the pop-ups, which read the level table, this uses the progress fields. Example:
        // damageMultiplayer 1.25 with base damage 40 shows 50.
        damage.text = string.Empty + Utility.ConvertIntToString(Mathf.RoundToInt(arrowProgress.damageMultiplayer * GameData.Instance.plrLvlUpData.arrowBaseDamage));
        elementalDamage.text = Utility.ConvertIntToString(Mathf.RoundToInt(arrowProgress.elementalDMG * GameData.Instance.plrLvlUpData.arrowBaseDamage)) + string.Empty;
        elementalDamageDuration.text = Utility.ConvertIntToString(Mathf.RoundToInt(arrowProgress.elementalDUR)) + string.Empty;
        if(arrowSchematics.elementalEffectType == ElementalEffectType.None)
        {
            durationPanel.SetActive(false);
        }
        else
        {
            durationPanel.SetActive(true);
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }
}
