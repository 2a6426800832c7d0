/*
 * Holds one channel type with its main page, rate-us and eight more-game URL strings, as an asset
 * created from the editor's create menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewChannelUrl", menuName = "CreateChannelUrl")]
public class ChannelUrlAssets : ScriptableObject
{

	public ChannelType type;

	public string mainPage;
	public string rateUs;

	public string moreGame1;
	public string moreGame2;
	public string moreGame3;
	public string moreGame4;
	public string moreGame5;
	public string moreGame6;
	public string moreGame7;
	public string moreGame8;
}
