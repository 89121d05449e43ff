using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells the player what an upgrade needs when the attribute points or the player level fall
/// short.
/// </summary>
public class UpgradeReqiredPopUp : MonoBehaviour
{
	public Text attributeName;
	public Text attributeValue;
	public Text playerLevel;

	public void Show(AttributeType attributeType, int attributeValue, int charLevel)
	{
		gameObject.SetActive(true);
		// The attribute label uses the same fixed strings as the compare popup.
		this.attributeName.text = attributeType.ToString().ToLower();
		this.attributeValue.text = Utility.ConvertIntToString(attributeValue);
		playerLevel.text = Utility.ConvertIntToString(charLevel);
	}
}
