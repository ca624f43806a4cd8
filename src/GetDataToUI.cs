/*
 * Fills one UI element on its own GameObject with a value picked by the dataToGet key. The value
 * can be a player name, faction, level, currency or experience from PlayerData.instance, a board
 * score from CardManager.instance, a match result, or a field of a MowProfile passed in by other
 * code. Start runs the large switch once, so most values are a snapshot taken when the object
 * first becomes active and are not refreshed. UpdateProfile is a separate switch that callers
 * invoke with a profile; its keys mostly differ from Start's, and ExperienceTXT appears in both
 * with different sources. Only the avatar keeps itself current: OnEnable hooks UpdatePlayerAvatar
 * to AvatarManager.OnAvatarChanged and OnDisable unhooks it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Components are fetched with GetComponent at the moment each case runs, so the key must suit the
/// element on this object. Most keys need a Text, the TMP keys a TextMeshProUGUI, and the avatar,
/// bar and rank icon keys an Image; ProfileName also needs a ContentSizeFitter. If the component is
/// absent, GetComponent gives null and the following assignment throws.
/// </summary>
public class GetDataToUI : MonoBehaviour {

    /// <summary>
    /// Compared by exact, case-sensitive match against the case labels, e.g. "PlayerFactionTMP" or
    /// "winrate_ranked_overall". A key with no matching label makes Start and UpdateProfile do
    /// nothing.
    /// </summary>
    public string dataToGet;
    /// <summary>
    /// Chooses localPlayer or oponentPlayer for the keys that read a player. Several keys ignore
    /// it: PlayerLevelAchieve always reads the local player, ExperienceTXT and ExperienceBar in
    /// Start act only for LocalPlayer, and the score, match and UpdateProfile keys never read it.
    /// </summary>
    public PlayerToGetData playerToGetData;

    /// <summary>
    /// There are only two values, so every else branch below reads the opponent.
    /// </summary>
    public enum PlayerToGetData { LocalPlayer, OpponentPlayer }

    /// <summary>
    /// Every instance subscribes whatever its key; UpdatePlayerAvatar itself skips instances not
    /// keyed PlayerAvatar.
    /// </summary>
    private void OnEnable()
    {
        AvatarManager.OnAvatarChanged += UpdatePlayerAvatar;
    }

    /// <summary>
    /// Pairs with OnEnable so a disabled or destroyed instance is not left attached to the static
    /// event. Deactivating this object or an ancestor also runs this, as several match keys in
    /// Start do.
    /// </summary>
    private void OnDisable()
    {
        AvatarManager.OnAvatarChanged -= UpdatePlayerAvatar;
    }

    /// <summary>
    /// Runs once, before the first frame after the object is first enabled, so PlayerData.instance
    /// must already exist, and CardManager.instance as well for the score keys. Re-enabling the
    /// object later does not run Start again, so text set here keeps its first value.
    /// </summary>
    void Start () {

        switch (dataToGet)
        {
            case "TutorialCreditReward":
                // Base reward of 250 becomes 500 once the advanced tutorial is done, so the text
                // reads "x250" or "x500".
                int reward = 250;
                if (PlayerData.instance.hasCompletedAdvancedTutorial)
                {
                     reward += 250;
                }

                GetComponent<Text>().text = "x" + reward;

                break;
            // Names come in two forms: PlayerName writes a legacy Text and PlayerNameTMP writes a
            // TextMeshProUGUI.
            case "PlayerName":
                if (playerToGetData == PlayerToGetData.LocalPlayer)
                {
                    GetComponent<Text>().text = PlayerData.instance.localPlayer.playerName;
                }
                else
                {
                    GetComponent<Text>().text = PlayerData.instance.oponentPlayer.playerName;
                }
                break;
            case "PlayerNameTMP":
                if (playerToGetData == PlayerToGetData.LocalPlayer)
                {
                    GetComponent<TextMeshProUGUI>().text = PlayerData.instance.localPlayer.playerName;
                }
                else
                {
                    GetComponent<TextMeshProUGUI>().text = PlayerData.instance.oponentPlayer.playerName;
                }
                break;
            case "PlayerFaction":
                if (playerToGetData == PlayerToGetData.LocalPlayer)
                {
                    // The faction number is the part of the player's first card string before its
                    // first '-', so a card beginning "2-" gives 2. The cards list must have at
                    // least one entry, and a non-numeric leading part makes Convert.ToInt32 throw
                    // a FormatException.
                    string[] cardDescripton = PlayerData.instance.localPlayer.cards [0].Split ('-');
                    int playerFactionInt = System.Convert.ToInt32 (cardDescripton [0]);
                    // Clamping to 1..4 means exactly one of the four branches always runs: 0 or a
                    // negative number shows Alphaguard, and 5 or more shows Dawnlight. Faction n
                    // uses factionColors[n - 1], so that array needs four entries.
                    playerFactionInt = Mathf.Clamp (playerFactionInt, 1, 4);
                    if (playerFactionInt == 1) {
                        GetComponent<Text> ().text = "Alphaguard";
                        GetComponent<Text> ().color = PlayerData.instance.factionColors [0];
                    } else if (playerFactionInt == 2) {
                        GetComponent<Text> ().text = "Razorcorp";
                        GetComponent<Text> ().color = PlayerData.instance.factionColors [1];
                    } else if (playerFactionInt == 3) {
                        GetComponent<Text> ().text = "Shadowcell";
                        GetComponent<Text> ().color = PlayerData.instance.factionColors [2];
                    } else if (playerFactionInt == 4) {
                        GetComponent<Text> ().text = "Dawnlight";
                        GetComponent<Text> ().color = PlayerData.instance.factionColors [3];
                    }


                }
                else
                {
                    // Same parsing, clamping and mapping as the local branch, applied to the
                    // opponent's first card.
                    string[] cardDescripton = PlayerData.instance.oponentPlayer.cards [0].Split ('-');
                    int playerFactionInt = System.Convert.ToInt32 (cardDescripton [0]);
                    playerFactionInt = Mathf.Clamp (playerFactionInt, 1, 4);
                    if (playerFactionInt == 1) {
                        GetComponent<Text> ().text = "Alphaguard";
                        GetComponent<Text> ().color = PlayerData.instance.factionColors [0];
                    } else if (playerFactionInt == 2) {
                        GetComponent<Text> ().text = "Razorcorp";
                        GetComponent<Text> ().color = PlayerData.instance.factionColors [1];
                    } else if (playerFactionInt == 3) {
                        GetComponent<Text> ().text = "Shadowcell";
                        GetComponent<Text> ().color = PlayerData.instance.factionColors [2];
                    } else if (playerFactionInt == 4) {
                        GetComponent<Text> ().text = "Dawnlight";
                        GetComponent<Text> ().color = PlayerData.instance.factionColors [3];
                    }
                }

                break;
            // Same faction lookup as PlayerFaction, but writes upper-case names and colours to a
            // TextMeshProUGUI instead of a legacy Text.
            case "PlayerFactionTMP":
                if (playerToGetData == PlayerToGetData.LocalPlayer)
                {
                    string[] cardDescripton = PlayerData.instance.localPlayer.cards [0].Split ('-');
                    int playerFactionInt = System.Convert.ToInt32 (cardDescripton [0]);
                    playerFactionInt = Mathf.Clamp (playerFactionInt, 1, 4);
                    if (playerFactionInt == 1) {
                        GetComponent<TextMeshProUGUI>().text = "ALPHAGUARD";
                        GetComponent<TextMeshProUGUI>().color = PlayerData.instance.factionColors [0];
                    } else if (playerFactionInt == 2) {
                        GetComponent<TextMeshProUGUI>().text = "RAZORCORP";
                        GetComponent<TextMeshProUGUI>().color = PlayerData.instance.factionColors [1];
                    } else if (playerFactionInt == 3) {
                        GetComponent<TextMeshProUGUI>().text = "SHADOWCELL";
                        GetComponent<TextMeshProUGUI>().color = PlayerData.instance.factionColors [2];
                    } else if (playerFactionInt == 4) {
                        GetComponent<TextMeshProUGUI>().text = "DAWNLIGHT";
                        GetComponent<TextMeshProUGUI>().color = PlayerData.instance.factionColors [3];
                    }


                }
                else
                {
                    string[] cardDescripton = PlayerData.instance.oponentPlayer.cards [0].Split ('-');
                    int playerFactionInt = System.Convert.ToInt32 (cardDescripton [0]);
                    playerFactionInt = Mathf.Clamp (playerFactionInt, 1, 4);
                    if (playerFactionInt == 1) {
                        GetComponent<TextMeshProUGUI>().text = "ALPHAGUARD";
                        GetComponent<TextMeshProUGUI>().color = PlayerData.instance.factionColors [0];
                    } else if (playerFactionInt == 2) {
                        GetComponent<TextMeshProUGUI>().text = "RAZORCORP";
                        GetComponent<TextMeshProUGUI>().color = PlayerData.instance.factionColors [1];
                    } else if (playerFactionInt == 3) {
                        GetComponent<TextMeshProUGUI>().text = "SHADOWCELL";
                        GetComponent<TextMeshProUGUI>().color = PlayerData.instance.factionColors [2];
                    } else if (playerFactionInt == 4) {
                        GetComponent<TextMeshProUGUI>().text = "DAWNLIGHT";
                        GetComponent<TextMeshProUGUI>().color = PlayerData.instance.factionColors [3];
                    }
                }

            break;
            // Prints the bare level number; PlayerLevelText below adds the "LVL " prefix.
            case "PlayerLevel":
                if (playerToGetData == PlayerToGetData.LocalPlayer)
                {
                    GetComponent<Text>().text = PlayerData.instance.localPlayer.level.ToString();
                }
                else
                {
                    GetComponent<Text>().text = PlayerData.instance.oponentPlayer.level.ToString();
                }
                break;
            // Uses the same handler as the avatar event, so the first display and later changes go
            // through one path.
            case "PlayerAvatar":
                UpdatePlayerAvatar();
                break;
            case "PlayerLevelText":
                if (playerToGetData == PlayerToGetData.LocalPlayer)
                {
                    GetComponent<Text>().text = "LVL " + PlayerData.instance.localPlayer.level.ToString();
                }
                else
                {
                    GetComponent<Text>().text = "LVL " + PlayerData.instance.oponentPlayer.level.ToString();
                }
                break;
            // Acts only for the local player; an opponent instance is left untouched. With 340
            // experience and a target of 500 it shows "340 / 500", where the "/ 500" part is
            // greyed by a rich-text colour tag that renders only if rich text is enabled on the
            // Text. The second number is GetExperienceToNextLevel for the current level.
            case "ExperienceTXT":
                if (playerToGetData == PlayerToGetData.LocalPlayer)
                {
				    int experience = PlayerData.instance.localPlayer.experience;
                    GetComponent<Text>().text = experience + " <color=#8E8E8EFF>/ " + PlayerData.instance.levelSystem.GetExperienceToNextLevel(PlayerData.instance.localPlayer.level) + "</color>";
                }
                break;
            case "ExperienceBar":
                if (playerToGetData == PlayerToGetData.LocalPlayer)
                {
				    int experience = PlayerData.instance.localPlayer.experience;
				    // Raw experience is divided by the next-level target, so 250 of 1000 fills a
				    // quarter of the bar. Both operands are cast to float because integer division
				    // would give 0 for any value below the target. ProfileExperienceBar computes
				    // its fill differently, by subtracting the previous level's target first.
				    float percentage =  (float) experience / (float) PlayerData.instance.levelSystem.GetExperienceToNextLevel(PlayerData.instance.localPlayer.level);
                    GetComponent<Image>().fillAmount = percentage;
                }
                break;

            // Energy, ADN and Packs print common_currency, premium_currency and packages as plain
            // numbers for the chosen player.
            case "Energy":
                if (playerToGetData == PlayerToGetData.LocalPlayer)
                {
                    GetComponent<Text>().text = PlayerData.instance.localPlayer.common_currency.ToString();
                }
                else
                {
                    GetComponent<Text>().text = PlayerData.instance.oponentPlayer.common_currency.ToString();
                }
                break;
            case "ADN":
                if (playerToGetData == PlayerToGetData.LocalPlayer)
                {
                    GetComponent<Text>().text = PlayerData.instance.localPlayer.premium_currency.ToString();
                }
                else
                {
                    GetComponent<Text>().text = PlayerData.instance.oponentPlayer.premium_currency.ToString();
                }
                break;
            case "Packs":
                if (playerToGetData == PlayerToGetData.LocalPlayer)
                {
                    GetComponent<Text>().text = PlayerData.instance.localPlayer.packages.ToString();
                }
                else
                {
                    GetComponent<Text>().text = PlayerData.instance.oponentPlayer.packages.ToString();
                }
                break;

            // Ignores playerToGetData and always ranks the local player. Titles change every 5
            // levels: level 12 falls in 10..14 and shows Honored Recruit, and level 60 or more
            // shows Master of Wills. Three colours are used, one for levels below 20, one for 20
            // to 39 and one for 40 and above.
            case "PlayerLevelAchieve":
                int level = PlayerData.instance.localPlayer.level;
                if (level < 5) {
                    GetComponent<Text>().text = "Rookie Recruit";
                    GetComponent<Text>().color = new Color(0.78f, 0.58f, 0.39f);
                } else if (level < 10) {
                    GetComponent<Text>().text = "Trusted Recruit";
                    GetComponent<Text>().color = new Color(0.78f, 0.58f, 0.39f);
                } else if (level < 15) {
                    GetComponent<Text>().text = "Honored Recruit";
                    GetComponent<Text>().color = new Color(0.78f, 0.58f, 0.39f);
                } else if (level < 20) {
                    GetComponent<Text>().text = "Elite Recruit";
                    GetComponent<Text>().color = new Color(0.78f, 0.58f, 0.39f);
                } else if (level < 25) {
                    GetComponent<Text>().text = "Loyalist";
                    GetComponent<Text>().color = new Color(0.76f, 0.76f, 0.76f);
                } else if (level < 30) {
                    GetComponent<Text>().text = "Promoted Loyalist";
                    GetComponent<Text>().color = new Color(0.76f, 0.76f, 0.76f);
                } else if (level < 35) {
                    GetComponent<Text>().text = "Loyalist Commander";
                    GetComponent<Text>().color = new Color(0.76f, 0.76f, 0.76f);
                } else if (level < 40) {
                    GetComponent<Text>().text = "Loyalist General";
                    GetComponent<Text>().color = new Color(0.76f, 0.76f, 0.76f);
                } else if (level < 45) {
                    GetComponent<Text>().text = "MOW Ally";
                    GetComponent<Text>().color = new Color(1f, 0.8f, 0f);
                } else if (level < 50) {
                    GetComponent<Text>().text = "Allies Leader";
                    GetComponent<Text>().color = new Color(1f, 0.8f, 0f);
                } else if (level < 55) {
                    GetComponent<Text>().text = "Legendary Ally";
                    GetComponent<Text>().color = new Color(1f, 0.8f, 0f);
                } else if (level < 60) {
                    GetComponent<Text>().text = "Exhalted Ally";
                    GetComponent<Text>().color = new Color(1f, 0.8f, 0f);
                }  else {
                    GetComponent<Text>().text = "Master of Wills";
                    GetComponent<Text>().color = new Color(1f, 0.8f, 0f);
                }

                break;

            // Adds up properties.value of every card in board rows 0 to 2, and P2Score uses rows 4
            // to 6, so row 3 counts for neither. Each object in those rows needs a CommunityCard
            // component. The sum is taken once in Start and does not follow later board changes.
            case "P1Score":

            int P1Score = 0;

            for (int i = 0; i < 3; i++)
            {
                for (int k = 0; k < CardManager.instance.cardsOnBoard[i].Count; k++)
                {
                    P1Score = P1Score + CardManager.instance.cardsOnBoard[i][k].GetComponent<CommunityCard>().properties.value;
                }
            }

            GetComponent<Text>().text = P1Score.ToString();

            break;

            case "P2Score":

            int P2Score = 0;

            // The upper bound is exclusive, so this reads rows 4, 5 and 6, and cardsOnBoard needs
            // at least seven rows.
            for (int i = 4; i < 7; i++)
            {
                for (int k = 0; k < CardManager.instance.cardsOnBoard[i].Count; k++)
                {
                    P2Score = P2Score + CardManager.instance.cardsOnBoard[i][k].GetComponent<CommunityCard>().properties.value;
                }
            }

            GetComponent<Text>().text = P2Score.ToString();

            break;

            // When experience was gained, shows "+N" and activates the object two levels up. A
            // value of 0 hides that grandparent instead, which also deactivates this object and
            // runs OnDisable.
            case "MatchExperienceGained":
                if (PlayerData.instance.currentMatch.experienceGained != 0) {
                    GetComponent<Text>().text = "+" + PlayerData.instance.currentMatch.experienceGained.ToString();
                    transform.parent.parent.gameObject.SetActive(true);
                } else {
                    transform.parent.parent.gameObject.SetActive(false);
                }
            break;

            // The object is visible unless the match is a friend match or an AI match; while
            // visible, its text is set to "+" followed by the match experience.
            case "TimerCanvas":
                if (PlayerData.instance.currentMatch.type != TypeOfMatch.friendMatch && PlayerData.instance.currentMatch.type != TypeOfMatch.AI){
                    GetComponent<Text>().text = "+" + PlayerData.instance.currentMatch.experienceGained.ToString();
                    transform.gameObject.SetActive(true);
                } else {
                    transform.gameObject.SetActive(false);
                }
            break;

            // Same show-or-hide rule as MatchExperienceGained, applied to currencyGained.
            case "MatchCurrencyGained":
                if (PlayerData.instance.currentMatch.currencyGained != 0) {
                    GetComponent<Text>().text = "+" + PlayerData.instance.currentMatch.currencyGained.ToString();
                    transform.parent.parent.gameObject.SetActive(true);
                } else {
                    transform.parent.parent.gameObject.SetActive(false);
                }
            break;

            // Only ranked matches show the row. Positive values get a "+" prefix and zero or
            // negative values print as they are, so 15 becomes "+15", -12 stays "-12" and 0 shows
            // "0".
            case "MatchMmrGained":
                if (PlayerData.instance.currentMatch.type == TypeOfMatch.ranked){
                    if ( PlayerData.instance.currentMatch.mmrGained > 0) {
                        GetComponent<Text>().text = "+" + PlayerData.instance.currentMatch.mmrGained.ToString();
                    }
                    else {
                        GetComponent<Text>().text = PlayerData.instance.currentMatch.mmrGained.ToString();
                    }
                    transform.parent.parent.gameObject.SetActive(true);
                } else {
                    transform.parent.parent.gameObject.SetActive(false);
                }
            break;
        }
    }

    /// <summary>
    /// Called by other code with a profile to display. Keys handled only in Start do nothing here;
    /// ExperienceTXT is handled again below from the profile. Locals declared in one case, such as
    /// ProfileWinCountRanked, experience and ProfileMatchCount, are scoped to the whole switch and
    /// reused by later cases, so removing or moving the declaring case below its users stops the
    /// later cases compiling.
    /// </summary>
    public void UpdateProfile (MowProfile profile) {
        switch (dataToGet)
        {

            case "ProfileName":
                GetComponent<Text>().text = profile.username;
                // Applies the fitter's horizontal size right away for the new name instead of
                // waiting for the next layout rebuild.
                GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
                break;
            case "ProfileLevel":
                GetComponent<Text>().text = profile.level.ToString();
                break;
            case "ProfileMmr":
                // Sums ranked wins, losses and ties across the four factions. At least 10 ranked
                // matches shows the MMR and fewer shows "Unranked", so 4 wins, 3 losses and 2 ties
                // (9 matches) stays Unranked.
                float ProfileWinCountRanked = profile.win_ranked_razorcorp + profile.win_ranked_alphaguard + profile.win_ranked_shadowcell + profile.win_ranked_dawnlight;
                float ProfileLoseCountRanked = profile.lose_ranked_razorcorp + profile.lose_ranked_alphaguard + profile.lose_ranked_shadowcell + profile.lose_ranked_dawnlight;
                float ProfileTieCountRanked = profile.tie_ranked_razorcorp + profile.tie_ranked_alphaguard + profile.tie_ranked_shadowcell + profile.tie_ranked_dawnlight;
                float ProfileMatchCountRanked = ProfileWinCountRanked + ProfileLoseCountRanked + ProfileTieCountRanked;
                if (ProfileMatchCountRanked >= 10) {
                    GetComponent<Text>().text = profile.mmr.ToString();
                } else {
                    GetComponent<Text>().text = "Unranked";
                }

            break;

            case "ProfileMmrIcon":
                ProfileWinCountRanked = profile.win_ranked_razorcorp + profile.win_ranked_alphaguard + profile.win_ranked_shadowcell + profile.win_ranked_dawnlight;
                ProfileLoseCountRanked = profile.lose_ranked_razorcorp + profile.lose_ranked_alphaguard + profile.lose_ranked_shadowcell + profile.lose_ranked_dawnlight;
                ProfileTieCountRanked = profile.tie_ranked_razorcorp + profile.tie_ranked_alphaguard + profile.tie_ranked_shadowcell + profile.tie_ranked_dawnlight;
                ProfileMatchCountRanked = ProfileWinCountRanked + ProfileLoseCountRanked + ProfileTieCountRanked;
                // Uses the same 10-match rule as ProfileMmr. Tiers use strict greater-than, so an
                // MMR of exactly 4000 gets the master icon, while 500 or less matches no branch
                // and leaves the Image's existing sprite. Sprites are loaded by path from a
                // Resources folder, and a missing asset yields a null sprite.
                if (ProfileMatchCountRanked >= 10) {
                    if (profile.mmr > 4000) {
                        GetComponent<Image>().sprite = Resources.Load<Sprite>("RankIcons/7_grandmaster");
                    } else if (profile.mmr > 3500) {
                        GetComponent<Image>().sprite = Resources.Load<Sprite>("RankIcons/6_master");
                    } else if (profile.mmr > 3000) {
                        GetComponent<Image>().sprite = Resources.Load<Sprite>("RankIcons/5_diamond");
                    } else if (profile.mmr > 2000) {
                        GetComponent<Image>().sprite = Resources.Load<Sprite>("RankIcons/4_platinum");
                    } else if (profile.mmr > 1500) {
                        GetComponent<Image>().sprite = Resources.Load<Sprite>("RankIcons/3_gold");
                    } else if (profile.mmr > 1000) {
                        GetComponent<Image>().sprite = Resources.Load<Sprite>("RankIcons/2_silver");
                    } else if (profile.mmr > 500) {
                        GetComponent<Image>().sprite = Resources.Load<Sprite>("RankIcons/1_bronze");
                    }

                } else {
                    // With fewer than 10 ranked matches the unranked icon is shown whatever the
                    // MMR.
                    GetComponent<Image>().sprite = Resources.Load<Sprite>("RankIcons/0_unranked");

                }

                break;
            case "ProfileAvatar":
                // Takes the avatar from the profile's selected_avatar, through the same PlayerData
                // lookup the live avatar uses.
                GetComponent<Image>().sprite = PlayerData.instance.GetAvatarSprite(profile.selected_avatar);
                break;
            case "ProfileExperienceBar":
                int experience = profile.experience;
                // Fill measures progress inside the current level: the target for level - 1 is
                // subtracted, then divided by this level's span. If those targets are 1000 and
                // 1500, a level 5 profile with 1200 experience fills (1200 - 1000) / (1500 - 1000)
                // = 0.4.
                int levelBreakpoint = PlayerData.instance.levelSystem.GetExperienceToNextLevel(profile.level - 1);
                float percentage =  (float) (experience - levelBreakpoint) / (float) (PlayerData.instance.levelSystem.GetExperienceToNextLevel(profile.level) - levelBreakpoint);
                GetComponent<Image>().fillAmount = percentage;
                break;
            case "ExperienceTXT":
                experience = profile.experience;
                // Same format as ExperienceTXT in Start, but reads the profile's experience and
                // level instead of the local player's.
                GetComponent<Text>().text = experience + " <color=#8E8E8EFF>/ " + PlayerData.instance.levelSystem.GetExperienceToNextLevel(profile.level) + "</color>";
                break;
            // Each plain count key prints the profile field of the same name; the four faction
            // blocks below repeat the same eight keys.
            case "win_casual_alphaguard":
                GetComponent<Text>().text = profile.win_casual_alphaguard.ToString();
                break;
            case "win_ranked_alphaguard":
                GetComponent<Text>().text = profile.win_ranked_alphaguard.ToString();
                break;
            case "lose_casual_alphaguard":
                GetComponent<Text>().text = profile.lose_casual_alphaguard.ToString();
                break;
            case "lose_ranked_alphaguard":
                GetComponent<Text>().text = profile.lose_ranked_alphaguard.ToString();
                break;
            case "tie_casual_alphaguard":
                GetComponent<Text>().text = profile.tie_casual_alphaguard.ToString();
                break;
            case "tie_ranked_alphaguard":
                GetComponent<Text>().text = profile.tie_ranked_alphaguard.ToString();
                break;
            case "winrate_casual_alphaguard":
                // Win rate is wins / (wins + ties + losses) * 100, truncated by the int cast, so 2
                // wins in 3 matches gives 66.6 and shows "66%". The total is a float, so the
                // division is never integer division.
                float ProfileMatchCount = profile.win_casual_alphaguard + profile.tie_casual_alphaguard + profile.lose_casual_alphaguard;
                float ProfileWinratePercentage = (int)((profile.win_casual_alphaguard / ProfileMatchCount) * 100);
                // With zero wins the total may also be zero, and a float 0 / 0 gives NaN; forcing
                // 0 makes that case show "0%". Any non-zero win count implies a non-zero total, so
                // the division is otherwise defined.
                if (profile.win_casual_alphaguard == 0) { ProfileWinratePercentage = 0;}
                GetComponent<Text>().text = ProfileWinratePercentage.ToString() + "%";
                break;
            case "winrate_ranked_alphaguard":
                // Ranked variant of the same formula and zero-win guard.
                ProfileMatchCount = profile.win_ranked_alphaguard + profile.tie_ranked_alphaguard + profile.lose_ranked_alphaguard;
                ProfileWinratePercentage = (int)((profile.win_ranked_alphaguard / ProfileMatchCount) * 100);
                if (profile.win_ranked_alphaguard == 0) { ProfileWinratePercentage = 0;}
                GetComponent<Text>().text = ProfileWinratePercentage.ToString() + "%";
                break;

            case "win_casual_razorcorp":
            GetComponent<Text>().text = profile.win_casual_razorcorp.ToString();
            break;
            case "win_ranked_razorcorp":
            GetComponent<Text>().text = profile.win_ranked_razorcorp.ToString();
            break;
            case "lose_casual_razorcorp":
            GetComponent<Text>().text = profile.lose_casual_razorcorp.ToString();
            break;
            case "lose_ranked_razorcorp":
            GetComponent<Text>().text = profile.lose_ranked_razorcorp.ToString();
            break;
            case "tie_casual_razorcorp":
            GetComponent<Text>().text = profile.tie_casual_razorcorp.ToString();
            break;
            case "tie_ranked_razorcorp":
            GetComponent<Text>().text = profile.tie_ranked_razorcorp.ToString();
            break;
            // Reuses ProfileMatchCount and ProfileWinratePercentage declared in the alphaguard
            // case.
            case "winrate_casual_razorcorp":
            ProfileMatchCount = profile.win_casual_razorcorp + profile.tie_casual_razorcorp + profile.lose_casual_razorcorp;
            ProfileWinratePercentage = (int)((profile.win_casual_razorcorp / ProfileMatchCount) * 100);
            if (profile.win_casual_razorcorp == 0) { ProfileWinratePercentage = 0;}
            GetComponent<Text>().text = ProfileWinratePercentage.ToString() + "%";
            break;
            case "winrate_ranked_razorcorp":
            ProfileMatchCount = profile.win_ranked_razorcorp + profile.tie_ranked_razorcorp + profile.lose_ranked_razorcorp;
            ProfileWinratePercentage = (int)((profile.win_ranked_razorcorp / ProfileMatchCount) * 100);
            if (profile.win_ranked_razorcorp == 0) { ProfileWinratePercentage = 0;}
            GetComponent<Text>().text = ProfileWinratePercentage.ToString() + "%";
            break;

            case "win_casual_dawnlight":
            GetComponent<Text>().text = profile.win_casual_dawnlight.ToString();
            break;
            case "win_ranked_dawnlight":
            GetComponent<Text>().text = profile.win_ranked_dawnlight.ToString();
            break;
            case "lose_casual_dawnlight":
            GetComponent<Text>().text = profile.lose_casual_dawnlight.ToString();
            break;
            case "lose_ranked_dawnlight":
            GetComponent<Text>().text = profile.lose_ranked_dawnlight.ToString();
            break;
            case "tie_casual_dawnlight":
            GetComponent<Text>().text = profile.tie_casual_dawnlight.ToString();
            break;
            case "tie_ranked_dawnlight":
            GetComponent<Text>().text = profile.tie_ranked_dawnlight.ToString();
            break;
            case "winrate_casual_dawnlight":
            ProfileMatchCount = profile.win_casual_dawnlight + profile.tie_casual_dawnlight + profile.lose_casual_dawnlight;
            ProfileWinratePercentage = (int)((profile.win_casual_dawnlight / ProfileMatchCount) * 100);
            if (profile.win_casual_dawnlight == 0) { ProfileWinratePercentage = 0;}
            GetComponent<Text>().text = ProfileWinratePercentage.ToString() + "%";
            break;
            case "winrate_ranked_dawnlight":
            ProfileMatchCount = profile.win_ranked_dawnlight + profile.tie_ranked_dawnlight + profile.lose_ranked_dawnlight;
            ProfileWinratePercentage = (int)((profile.win_ranked_dawnlight / ProfileMatchCount) * 100);
            if (profile.win_ranked_dawnlight == 0) { ProfileWinratePercentage = 0;}
            GetComponent<Text>().text = ProfileWinratePercentage.ToString() + "%";
            break;

            case "win_casual_shadowcell":
            GetComponent<Text>().text = profile.win_casual_shadowcell.ToString();
            break;
            case "win_ranked_shadowcell":
            GetComponent<Text>().text = profile.win_ranked_shadowcell.ToString();
            break;
            case "lose_casual_shadowcell":
            GetComponent<Text>().text = profile.lose_casual_shadowcell.ToString();
            break;
            case "lose_ranked_shadowcell":
            GetComponent<Text>().text = profile.lose_ranked_shadowcell.ToString();
            break;
            case "tie_casual_shadowcell":
            GetComponent<Text>().text = profile.tie_casual_shadowcell.ToString();
            break;
            case "tie_ranked_shadowcell":
            GetComponent<Text>().text = profile.tie_ranked_shadowcell.ToString();
            break;
            case "winrate_casual_shadowcell":
            ProfileMatchCount = profile.win_casual_shadowcell + profile.tie_casual_shadowcell + profile.lose_casual_shadowcell;
            ProfileWinratePercentage = (int)((profile.win_casual_shadowcell / ProfileMatchCount) * 100);
            if (profile.win_casual_shadowcell == 0) { ProfileWinratePercentage = 0;}
            GetComponent<Text>().text = ProfileWinratePercentage.ToString() + "%";
            break;
            case "winrate_ranked_shadowcell":
            ProfileMatchCount = profile.win_ranked_shadowcell + profile.tie_ranked_shadowcell + profile.lose_ranked_shadowcell;
            ProfileWinratePercentage = (int)((profile.win_ranked_shadowcell / ProfileMatchCount) * 100);
            if (profile.win_ranked_shadowcell == 0) { ProfileWinratePercentage = 0;}
            GetComponent<Text>().text = ProfileWinratePercentage.ToString() + "%";
            break;

            // Each overall key sums one stat over all four factions. The locals named ...Ranked
            // are reused here for casual totals as well; only their names say ranked.
            case "win_casual_overall":
            ProfileWinCountRanked = profile.win_casual_razorcorp + profile.win_casual_alphaguard + profile.win_casual_shadowcell + profile.win_casual_dawnlight;
            GetComponent<Text>().text = ProfileWinCountRanked.ToString();
            break;

            case "win_ranked_overall":
            ProfileWinCountRanked = profile.win_ranked_razorcorp + profile.win_ranked_alphaguard + profile.win_ranked_shadowcell + profile.win_ranked_dawnlight;
            GetComponent<Text>().text = ProfileWinCountRanked.ToString();
            break;

            case "lose_casual_overall":
            ProfileLoseCountRanked = profile.lose_casual_razorcorp + profile.lose_casual_alphaguard + profile.lose_casual_shadowcell + profile.lose_casual_dawnlight;
            GetComponent<Text>().text = ProfileLoseCountRanked.ToString();
            break;

            case "lose_ranked_overall":
            ProfileLoseCountRanked = profile.lose_ranked_razorcorp + profile.lose_ranked_alphaguard + profile.lose_ranked_shadowcell + profile.lose_ranked_dawnlight;
            GetComponent<Text>().text = ProfileLoseCountRanked.ToString();
            break;

            case "tie_casual_overall":
            ProfileTieCountRanked = profile.tie_casual_razorcorp + profile.tie_casual_alphaguard + profile.tie_casual_shadowcell + profile.tie_casual_dawnlight;
            GetComponent<Text>().text = ProfileTieCountRanked.ToString();
            break;

            case "tie_ranked_overall":
            ProfileTieCountRanked = profile.tie_ranked_razorcorp + profile.tie_ranked_alphaguard + profile.tie_ranked_shadowcell + profile.tie_ranked_dawnlight;
            GetComponent<Text>().text = ProfileTieCountRanked.ToString();
            break;

            case "winrate_casual_overall":
            ProfileWinCountRanked = profile.win_casual_razorcorp + profile.win_casual_alphaguard + profile.win_casual_shadowcell + profile.win_casual_dawnlight;
            ProfileLoseCountRanked = profile.lose_casual_razorcorp + profile.lose_casual_alphaguard + profile.lose_casual_shadowcell + profile.lose_casual_dawnlight;
            ProfileTieCountRanked = profile.tie_casual_razorcorp + profile.tie_casual_alphaguard + profile.tie_casual_shadowcell + profile.tie_casual_dawnlight;
            ProfileMatchCountRanked = ProfileWinCountRanked + ProfileLoseCountRanked + ProfileTieCountRanked;
            // Applies the same truncating win-rate formula to the four-faction casual totals; the
            // zero-win guard below covers a profile with no matches at all.
            ProfileWinratePercentage = (int)((ProfileWinCountRanked / ProfileMatchCountRanked) * 100);
            if (ProfileWinCountRanked == 0) { ProfileWinratePercentage = 0;}
            GetComponent<Text>().text = ProfileWinratePercentage.ToString() + "%";
            break;

            case "winrate_ranked_overall":
            ProfileWinCountRanked = profile.win_ranked_razorcorp + profile.win_ranked_alphaguard + profile.win_ranked_shadowcell + profile.win_ranked_dawnlight;
            ProfileLoseCountRanked = profile.lose_ranked_razorcorp + profile.lose_ranked_alphaguard + profile.lose_ranked_shadowcell + profile.lose_ranked_dawnlight;
            ProfileTieCountRanked = profile.tie_ranked_razorcorp + profile.tie_ranked_alphaguard + profile.tie_ranked_shadowcell + profile.tie_ranked_dawnlight;
            ProfileMatchCountRanked = ProfileWinCountRanked + ProfileLoseCountRanked + ProfileTieCountRanked;
            // Ranked counterpart of the overall win rate, e.g. 30 wins in 40 ranked matches shows
            // "75%".
            ProfileWinratePercentage = (int)((ProfileWinCountRanked / ProfileMatchCountRanked) * 100);
            if (ProfileWinCountRanked == 0) { ProfileWinratePercentage = 0;}
            GetComponent<Text>().text = ProfileWinratePercentage.ToString() + "%";
            break;

        }
    }

    /// <summary>
    /// Handles AvatarManager.OnAvatarChanged as well as the PlayerAvatar case in Start. Only
    /// instances keyed PlayerAvatar change anything. Each call rereads the chosen player's
    /// playerAvatar, so it shows whatever PlayerData holds when it runs.
    /// </summary>
    public void UpdatePlayerAvatar () {

        if (dataToGet == "PlayerAvatar") {
            if (playerToGetData == PlayerToGetData.LocalPlayer) {
                GetComponent<Image>().sprite = PlayerData.instance.GetAvatarSprite(PlayerData.instance.localPlayer.playerAvatar);
            } else {
                GetComponent<Image>().sprite = PlayerData.instance.GetAvatarSprite(PlayerData.instance.oponentPlayer.playerAvatar);
            }
        }
    }

}
