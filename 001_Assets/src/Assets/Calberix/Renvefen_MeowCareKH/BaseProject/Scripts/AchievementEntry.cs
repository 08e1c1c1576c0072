/*
 * Shows one achievement as a list row. It is fed an AchievementInfo through SetData, which
 * AchievementInfo calls again whenever its count or redeem count changes. SetData picks the step
 * to show and fills the localized title and description, the reward and the progress. It then
 * switches between the progress, complete and redeemed groups of objects and picks the cup sprite.
 * Whenever the row is refreshed in the complete state, certain type and step pairs are reported to
 * GameServiceController.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementEntry : MonoBehaviour
{
    public Sprite[] cupSprites;
    public Image imgCup;

    public Text txtTitle;
    public Text txtDescription;
    public Text txtReward;
    public Text txtProgress;

    public Slider progressBar;
    public Image imgCoin;

    public GameObject[] conditionalObjects;
    public GameObject[] progressObjects;
    public GameObject[] redeemedObjects;
    public GameObject[] completeObjects;

    /// <summary>
    /// Set only through SetState; Achievements counts rows in the complete state, and
    /// AchievementInfo sorts on it.
    /// </summary>
    public AchiementState state { get; protected set; }
    
    public void SetData(AchievementInfo _data)
    {
        // Index of the step whose texts are shown, held to the last step once every step is
        // redeemed: with 3 steps, redeemCount 1 gives 1 and redeemCount 3 gives 2.
        int redeemState = _data.redeemCount < _data.steps.Length ? _data.redeemCount : _data.redeemCount - 1;

        if (txtTitle != null) {
            bool found;
            // Tries a step-specific key first, numbered from 1 (step index 1 looks up
            // "AC_<locaID>_2"), and falls back to the plain "AC_<locaID>" key when that is not
            // found.
            string s = LocalizationController.Instance.GetLocalizedValue(("AC_" + _data.locaID + "_" + (redeemState+1)), out found);
            if (found) {
                txtTitle.text = s;
            }
            else
            {
                txtTitle.text = LocalizationController.Instance.GetLocalizedValue("AC_" + _data.locaID);
            }
        }
        if (txtDescription != null)
            txtDescription.text = LocalizationController.Instance.GetLocalizedValue("ACD_" + _data.locaID).Replace("%s", Mathf.RoundToInt(_data.steps[redeemState].target).ToString());

        // Every step is redeemed, so the row shows the redeemed group and the last cup, and no
        // reward or progress text is written.
        if (_data.redeemCount >= _data.steps.Length) {
            SetState(AchiementState.redeemed);
            SetCup(_data.steps.Length, _data.steps.Length);

        } else if (_data.eventCount < _data.steps[_data.redeemCount].target) {
            // Progress branch: the count is still below the target of the next unredeemed step,
            // which is steps[redeemCount].
            txtReward.text = _data.steps[_data.redeemCount].rewards.ToString();
            // eventCount is a float, so this is float division: a count of 3 against a target of
            // 10 gives a bar value of 0.3.
            progressBar.value = _data.eventCount / _data.steps[_data.redeemCount].target;

            // Stroke distance is fractional and is shown with two decimals; every other type is
            // rounded to whole numbers.
            if (_data.type == AchievementType.StrokeMeter)
                txtProgress.text = string.Format("{0:F2} / {1:F2}", _data.eventCount, _data.steps[_data.redeemCount].target);
            else
                txtProgress.text = string.Format("{0:D} / {1:D}", Mathf.RoundToInt(_data.eventCount), Mathf.RoundToInt(_data.steps[_data.redeemCount].target));
            
            SetState(AchiementState.progress);
            SetCup(_data.redeemCount + 1, _data.steps.Length);
        } else {
            // Complete branch: the target of steps[redeemCount] is reached but not yet redeemed,
            // so the reward is shown and the row waits for the redeem action.
            txtReward.text = _data.steps[_data.redeemCount].rewards.ToString();
            SetState(AchiementState.complete);
            SetCup(_data.redeemCount+1, _data.steps.Length);
            // This runs on every SetData call while the row is complete, including refreshes from
            // new events and from sorting when the panel opens, so a report repeats each time.
            // Most cases report only at one step index.
            switch (_data.type) {
                case AchievementType.healedAnimals:
                    if (_data.redeemCount == 0)
                        GameServiceController.ReportAchievement("YOUR_ACHIEVEMENT_ID_ADDICT");
                    break;
                case AchievementType.decoBought:
                    if (_data.redeemCount == 0)
                        GameServiceController.ReportAchievement("YOUR_ACHIEVEMENT_ID_SHOPPER");
                    break;
                case AchievementType.StrokeMeter:
                    if (_data.redeemCount == 3)
                        GameServiceController.ReportAchievement("YOUR_ACHIEVEMENT_ID_SMART_CLEANER");
                    break;
                case AchievementType.playedDays:
                    switch (_data.redeemCount) {
                        case 0:
                            GameServiceController.ReportAchievement("YOUR_ACHIEVEMENT_ID_CASUAL_GAMER");
                            break;
                        case 1:
                            GameServiceController.ReportAchievement("YOUR_ACHIEVEMENT_ID_HARDCORE_PLAYER");
                            break;
                        case 2:
                            GameServiceController.ReportAchievement("YOUR_ACHIEVEMENT_ID_ANIMAL_EXPERT");
                            break;
                        case 3:
                            GameServiceController.ReportAchievement("YOUR_ACHIEVEMENT_ID_PROFESSIONAL");
                            break;
                        default:
                            break;
                    }
                    break;
                case AchievementType.playedOutside:
                    if (_data.redeemCount == 0)
                        GameServiceController.ReportAchievement("YOUR_ACHIEVEMENT_ID_CARING_KID");
                    break;
                case AchievementType.fetchedWater:
                    if (_data.redeemCount == 2)
                        GameServiceController.ReportAchievement("YOUR_ACHIEVEMENT_ID_WATERCOLORIST");
                    break;
                case AchievementType.wasteToBin:
                    if (_data.redeemCount == 3)
                        GameServiceController.ReportAchievement("YOUR_ACHIEVEMENT_ID_ECO_WATCH");
                    break;
                case AchievementType.clickedProf:
                    // Reported whatever the redeem count.
                    GameServiceController.ReportAchievement("YOUR_ACHIEVEMENT_ID_QUESTION_MASTER");
                    break;
                case AchievementType.npcMatchingStreak:
                    if (_data.redeemCount == 2)
                        GameServiceController.ReportAchievement("YOUR_ACHIEVEMENT_ID_GOOD_FLOW");
                    break;
                case AchievementType.treatsGiven:
                    if (_data.redeemCount == 2)
                        GameServiceController.ReportAchievement("YOUR_ACHIEVEMENT_ID_TREAT_MASTER");
                    break;
                case AchievementType.tutorialFinish:
                    // Reported whatever the redeem count.
                    GameServiceController.ReportAchievement("YOUR_ACHIEVEMENT_ID_EAGER_PERFORMER");
                    break;
             
            }
           
        }
    }
 
    /// <summary>
    /// Every conditional object is hidden first, then only the group for the new state is shown.
    /// undef matches no case, so it leaves them all hidden.
    /// </summary>
    public void SetState(AchiementState _state) {
        for (int i = 0; i < conditionalObjects.Length; i++)
            conditionalObjects[i].SetActive(false);

        switch (_state) {
            case AchiementState.progress:
                for (int i = 0; i < progressObjects.Length; i++)
                    progressObjects[i].SetActive(true);
            break;
            case AchiementState.complete:
                for (int i = 0; i < completeObjects.Length; i++)
                    completeObjects[i].SetActive(true);
            break;
            case AchiementState.redeemed:
                for (int i = 0; i < redeemedObjects.Length; i++)
                    redeemedObjects[i].SetActive(true);
            break;
        }

        state = _state;
    }

    public void SetCup(int _activeStep, int _numSteps) {
        // Counts back from the last sprite: with 5 sprites and 3 steps, step 3 picks index 4 and
        // step 1 picks 5-2-1 = 2. The last step and the fully redeemed state therefore share the
        // last sprite.
        imgCup.sprite = cupSprites[cupSprites.Length - (_numSteps - _activeStep)-1];
    }

    public Vector2 GetCoinsOrigin() {
        // The coin image's x position minus half its rect width, at the same y.
        // Achievements.OnAchievement uses this as the point where the coin animation starts.
        return new Vector2(imgCoin.transform.position.x - (imgCoin.rectTransform.rect.width * 0.5f), imgCoin.transform.position.y);
    }
}
