/// <summary>
/// 상점의 데이터 조각들을 담음
/// </summary>
[System.Serializable]
public class ShopData
{
    // 아이템의 인덱스 와, 티어.
    public int itemIndex;
    /// <summary>
    /// Tier of the item sold.
    /// </summary>
    public int tier;
    
    // 아이템의 구매 여부
    public bool buyCheck;
}
