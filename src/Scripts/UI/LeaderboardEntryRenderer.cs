/*
 * Fills one leaderboard row from an entry: the skin's Name, Score and Rank children get text, and
 * its Avatar child gets an avatar component. Ranks 1 to 3 show a medal with empty text, ranks up
 * to 9999 show the number, larger ranks show 9999+, and rank 0 shows a dash. The avatar is loaded
 * from a SteamLeaderboardEntry's id, or from the local Steam user when isSelf is set; Cleanup
 * releases it.
 */
using UnityEngine;
using Steamworks;
using TMPro;

public class LeaderboardEntryRenderer
{
    private const int _NO_AVATAR_MARGIN = 125;
    private const int _AVATAR_MARGIN = 165;

    private const int _MAX_SHOWN_RANK = 9999;

    private AvatarComponent _avatarComponent;
    private Callback<PersonaStateChange_t> _receivedUserInfo;

    private TextMeshProUGUI _nameText;

    public LeaderboardEntryRenderer(GameObject skin, ILeaderBoardEntry entry, bool isSelf = false)
    {
        var containerName = WBTools.FindChildByName(skin, "Name");
        _nameText = containerName.GetComponent<TextMeshProUGUI>();
        _nameText.text = entry.name;

        var rect = containerName.GetComponent<RectTransform>();
        // The name's left edge is moved in by 165 to leave room for the avatar.
        rect.offsetMin = new Vector2(_AVATAR_MARGIN, 0);

        var scoreObject = WBTools.FindChildByName(skin, "Score");
        scoreObject.GetComponent<TextMeshProUGUI>().text = entry.score.ToString();

        var rankObject = WBTools.FindChildByName(skin, "Rank");
        var medalObjects = new[]
        {
            WBTools.FindChildByName(rankObject, "Rank01"),
            WBTools.FindChildByName(rankObject, "Rank02"),
            WBTools.FindChildByName(rankObject, "Rank03")
        };

        // All medals start hidden; only the branch for ranks 1 to 3 shows one.
        foreach (var medal in medalObjects)
        {
            medal.SetActive(false);
        }
        
        if (entry.rank == 0)
        {
            rankObject.GetComponent<TextMeshProUGUI>().text = "-";
        }
        else if (entry.rank > _MAX_SHOWN_RANK)
        {
            // Rank 12345, for example, is shown as 9999+.
            rankObject.GetComponent<TextMeshProUGUI>().text = _MAX_SHOWN_RANK + "+";
        }
        else if (entry.rank > medalObjects.Length) //If higher than 3.
        {
            rankObject.GetComponent<TextMeshProUGUI>().text = entry.rank.ToString();
        }
        else //1 up to 3.
        {
            rankObject.GetComponent<TextMeshProUGUI>().text = string.Empty;
            for (int i = 0; i < medalObjects.Length; i++)
            {
                var medal = medalObjects[i];
                // Rank 2 activates index 1, the Rank02 object, and hides the other two.
                medal.SetActive(i == entry.rank - 1);
            }
        }

        var avatarObject = WBTools.FindChildByName(skin, "Avatar");
        _avatarComponent = AvatarComponentFactory.CreateAvatar(avatarObject);

        if (entry is SteamLeaderboardEntry)
        {
            _avatarComponent.LoadAvatar((entry as SteamLeaderboardEntry).steamId);
        }
        else if (isSelf)
        {
            _avatarComponent.LoadAvatar(SteamUser.GetSteamID());
        }
        _nameText.text = entry.name;
    }

    public void Cleanup()
    {
        if (_avatarComponent != null)
        {
            _avatarComponent.Cleanup();
        }
    }
}
