/*
 * Holds player-wide speed, range and damage buffs, turns accumulated points into percentage
 * multipliers, and shows them on three UI icons with captions. BuffValue is the entry point: it
 * adds points to one stat, recomputes its multiplier, toggles its icon and turns the effect on or
 * off for every player in UnitManager through BuffEffectOn. GetBuffEffectKind replays the active
 * effects onto one player. Index 0 of buffs and buffTexts is speed, 1 is range and 2 is damage,
 * and the DLC kind feeds extra points into speed and damage.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuffSystem : MonoBehaviour
{
    [SerializeField] Image[] buffs;
    [SerializeField] Text[] buffTexts;
    /// <summary>
    /// Multipliers in percent; Awake sets speed and damage to 100 and range to 1.
    /// </summary>
    public float buffSpeed;
    public float buffDamage;
    public float buffRange;

    /// <summary>
    /// Accumulated points per stat, rounded to whole numbers and clamped at 0 by BuffValue.
    /// </summary>
    public float speedNum;
    public float damageNum;
    public float rangeNum;

    public float dlcBuffSpeed;
    public float dlcBuffDamage;
    public float dlcBuffRange;

    Vector2[] buffPositions;


    int buffCount = 0;
    private void Awake()
    {
        buffSpeed = 100f;
        buffDamage = 100f;
        buffRange = 1f;
        buffPositions = new Vector2[3];
        // Needs at least three Images assigned to buffs, or the indexing throws.
        for(int i = 0; i < 3; i++)
        {
            buffPositions[i] = buffs[i].transform.position;
        }
    }

   

    /// <summary>
    /// num is matched against UnitEffect values and d is a signed change in points; any other num
    /// does nothing.
    /// </summary>
    public void BuffValue(int num, float d)
    {
        switch (num)
        {
            case (int)UnitEffect.Speed:
                this.speedNum = Mathf.RoundToInt(speedNum +d);
                
                if(speedNum <= 0)
                {
                    speedNum = 0;
                    BuffEffectOn(UnitEffect.Speed.GetHashCode(), false);
                }
                else
                {
                    BuffEffectOn(UnitEffect.Speed.GetHashCode(),true);
                    buffs[0].gameObject.SetActive(true);
                    buffCount++;
                    buffs[0].transform.SetAsFirstSibling();
                }
             
                // Speed points shrink the multiplier toward 70: 50 points give 70 + 5000 / 250 =
                // 90, shown as 100 + (100 - 90) = 110%.
                this.buffSpeed = 70f + 5000f / (200f + speedNum+dlcBuffSpeed);
                            
                // Only when both point sources are zero does the multiplier reset to exactly 100
                // and the icon hide; the formula alone gives 95 at zero.
                if(speedNum <= 0 && dlcBuffSpeed <= 0)
                {
                    buffSpeed = 100f;
                    buffs[0].gameObject.SetActive(false);
                    buffCount--;
                }
               

                this.buffTexts[0].text = "Speed\n" + (100f + (100f - buffSpeed)).ToString("F0") + "%";
                break;
            case (int)UnitEffect.Range:
                this.rangeNum = Mathf.RoundToInt(rangeNum + d);
                if (rangeNum <= 0)
                {
                    rangeNum = 0;
                    BuffEffectOn(UnitEffect.Range.GetHashCode(), false);
                }
                else
                {
                    BuffEffectOn(UnitEffect.Range.GetHashCode(), true);
                    buffs[1].gameObject.SetActive(true);
                    buffCount++;
                    buffs[1].transform.SetAsFirstSibling();
                }
                
                    // Range grows by 0.3 per point: 50 points give 100 + 10 + 5 = 115, shown as
                    // 115%.
                    this.buffRange = 100 + 
                    (rangeNum+dlcBuffRange)*0.2f + (rangeNum+dlcBuffRange)*0.1f;
                

                if (rangeNum <= 0 && dlcBuffRange <= 0)
                {
                    // Integer division, so the reset value is 1, the same as the starting value in
                    // Awake.
                    buffRange = 100/100;
                    buffs[1].gameObject.SetActive(false);
                    buffCount--;
                }
                this.buffTexts[1].text = "Range\n" + (buffRange).ToString("F0") + "%";
                break;
            case (int)UnitEffect.Damage:
                this.damageNum = Mathf.RoundToInt(damageNum + d);
                if (damageNum <= 0)
                {
                    damageNum = 0;
                    BuffEffectOn(UnitEffect.Damage.GetHashCode(), false);
                }
                else
                {
                    BuffEffectOn(UnitEffect.Damage.GetHashCode(), true);
                    buffs[2].gameObject.SetActive(true);
                    buffCount++;
                    buffs[2].transform.SetAsFirstSibling();
                }
              
                    // Damage rises from 100 at zero points toward 300: 250 points give 300 - 50000
                    // / 500 = 200.
                    this.buffDamage = 300f - 50000f / (250f + damageNum + dlcBuffDamage);
              

                if (damageNum <= 0 && dlcBuffDamage <= 0)
                {
                    buffDamage = 100;
                    buffs[2].gameObject.SetActive(false);
                    buffCount--;
                }
                this.buffTexts[2].text = "Damage\n" +
                  (buffDamage) .ToString("F0") + "%";
            
                break;
            case (int)UnitEffect.DLC:
                // d * 0.6f * 10 * 0.1f works out to d * 0.6, rounded: d = 10 adds 6 points to both
                // DLC values. If either drops to 0 or below, both are cleared together.
                this.dlcBuffSpeed = Mathf.RoundToInt(dlcBuffSpeed + d * 0.6f*10*0.1f);
                this.dlcBuffDamage = Mathf.RoundToInt(dlcBuffDamage + d * 0.6f * 10 * 0.1f); 
                if (dlcBuffSpeed <= 0 || dlcBuffDamage <= 0)
                {
                    dlcBuffSpeed = 0;
                    dlcBuffDamage = 0;
                    BuffEffectOn(UnitEffect.DLC.GetHashCode(), false);
                }
                else
                {
                    BuffEffectOn(UnitEffect.DLC.GetHashCode(), true);
                    buffs[0].gameObject.SetActive(true);
                    buffCount++;
                    buffs[0].transform.SetAsFirstSibling();
                   
                    buffs[2].gameObject.SetActive(true);
                    buffCount++;
                    buffs[2].transform.SetAsFirstSibling();
                }
                // Both multipliers are recomputed because DLC points feed both formulas.
                this.buffSpeed = 70f + 5000f / (200f + speedNum + dlcBuffSpeed);
                this.buffDamage = 300f - 50000f / (250f + damageNum + dlcBuffDamage);

                if (speedNum <= 0 && dlcBuffSpeed <= 0)
                {
                    buffSpeed = 100f;
                    buffs[0].gameObject.SetActive(false);
                    buffCount--;
                }
                if (damageNum <= 0 && dlcBuffDamage <= 0)
                {
                    buffDamage = 100;
                    buffs[2].gameObject.SetActive(false);
                    buffCount--;
                }
                this.buffTexts[0].text = "Speed\n" + (100f + (100f - buffSpeed)).ToString("F0") + "%";
                this.buffTexts[2].text = "Damage\n" +
             (buffDamage).ToString("F0") + "%";
                break;
            default:
                break;
        }
    }

   

    /// <summary>
    /// Applies every active buff to a single player; the DLC effect needs both of its point values
    /// above zero.
    /// </summary>
    public void GetBuffEffectKind(PlayerBase player)
    {
        if(speedNum > 0)
            player.BuffEffect(UnitEffect.Speed.GetHashCode(), true);
        if (rangeNum > 0)
            player.BuffEffect(UnitEffect.Range.GetHashCode(), true);
        if (damageNum > 0)
            player.BuffEffect(UnitEffect.Damage.GetHashCode(), true);
        if(dlcBuffSpeed >0 && dlcBuffDamage > 0)
        {
            player.BuffEffect(UnitEffect.DLC.GetHashCode(), true);
        }
    }

    /// <summary>
    /// Reads UnitManager's player list on each pass and switches effect num on or off for every
    /// entry.
    /// </summary>
    public void BuffEffectOn(int num,bool on)
    {
        for(int i = 0; i < SingletonObj<UnitManager>.instence.GetPlayerZip().Count; i++)
        {
            SingletonObj<UnitManager>.instence.GetPlayerZip()[i].BuffEffect(num, on);
        }
      
    }
}
