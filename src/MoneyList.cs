/*
 * Defines eighteen shop offers in three groups of six, chosen by Constants.shopStage: money at
 * indices 0–5, premium medals at 6–11 and fuel at 12–17. Each group opens with a video-reward or
 * ad-removal entry followed by purchases. GetCountStart and GetCountEnd give a group's first and
 * last index, and the other accessors read one field of an entry by array index. Prices are read
 * on demand from Purchases.list through the entry's id.
 */
using Dordevel.Purchasing;

public class MoneyList
{
    public class MoneyItem
    {
        public int id = -1;
        public int count;
		public int price;
		public string countText;
        public string priceText;
        public string priceTextBuy;
        public string cellText =  "";
        public UnityEngine.Sprite image;
        public UnityEngine.Sprite bestdeal;
        public bool showVideo;
        /// <summary>
        /// showVideo takes precedence over showText. A video entry gets the "video_getfree" cell
        /// text, while showText alone replaces the count text with the "no_ads" string, as for the
        /// ADS entry. An empty bestdeal name leaves the badge sprite null.
        /// </summary>
        public MoneyItem(int id, string sprite, string bestdeal, int count, string priceTextBuy = "", bool showText = false, bool showVideo = false)
        {
            this.id = id;
            this.count = count;
            this.priceTextBuy = priceTextBuy;
            this.countText = SFun.PriceFormat(count);
            this.showVideo = showVideo;
            if(showVideo)
            { 
                this.cellText = Localizator.s("video_getfree");
            } else if(showText)
            {
                this.cellText = "";
                this.countText = Localizator.s("no_ads");
            } else 
            {
                this.cellText = "";
            }
            
            this.image = UnityEngine.Resources.Load<UnityEngine.Sprite>("UI/Shop/" + sprite);

            if(!bestdeal.Equals(""))
            { 
                this.bestdeal = UnityEngine.Resources.Load<UnityEngine.Sprite>("UI/Shop/" + bestdeal);
            }
        }
    }

    /// <summary>
    /// id indexes the store's purchase list and differs from the array index, e.g. entry 7 has id
    /// 6. The two video entries have id -1 and no purchase.
    /// </summary>
    public static MoneyItem[] items = new MoneyItem[]{
        new MoneyItem(-1, "money_01", "", 300, Localizator.s("video_show"), true, true),
        new MoneyItem(0, "money_05", "ic_best", 5000000, Localizator.s("buy"), false),
        new MoneyItem(1, "money_04", "ic_great", 1000000, Localizator.s("buy"), false),
        new MoneyItem(2, "money_03", "ic_good", 500000, Localizator.s("buy"), false),
        new MoneyItem(3, "money_02", "", 250000, Localizator.s("buy"), false),
        new MoneyItem(4, "money_01", "", 50000, Localizator.s("buy"), false),
        new MoneyItem(5, "ADS", "", 0, Localizator.s("buy"), true),
        new MoneyItem(6, "medal_05", "ic_best", 10000, Localizator.s("buy"), false),
        new MoneyItem(7, "medal_04", "ic_great", 4000, Localizator.s("buy"), false),
        new MoneyItem(8, "medal_03", "ic_good", 1500, Localizator.s("buy"), false),
        new MoneyItem(9, "medal_02", "", 750, Localizator.s("buy"), false),
        new MoneyItem(10, "medal_01", "", 250, Localizator.s("buy"), false),
        new MoneyItem(-1, "gas_01", "", 5, Localizator.s("video_show"), true, true),
        new MoneyItem(11, "gas_05", "ic_best", 500, Localizator.s("buy"), false),
        new MoneyItem(12, "gas_04", "ic_great", 150, Localizator.s("buy"), false),
        new MoneyItem(13, "gas_03", "ic_good", 50, Localizator.s("buy"), false),
        new MoneyItem(14, "gas_02", "", 20, Localizator.s("buy"), false),
        new MoneyItem(15, "gas_01", "", 10, Localizator.s("buy"), false)
    };

    /**
     * \brief Возвращает начало индекса группы денег в зависимости от выбранной группы
     **/
    public static int GetCountStart()
    {
        switch (Constants.shopStage)
        {
            case Constants.ShopStages.Money:
                return 0;
            case Constants.ShopStages.Premium:
                return 6;
            case Constants.ShopStages.Fuel:
                return 12;
            default:
                return 0;
        }
    }

    /**
     * \brief Возвращает конец индекса группы денег в зависимости от выбранной группы
     **/
    public static int GetCountEnd()
    {
        // The end index is inclusive, so Money covers 0 to 5. An unknown stage gives start 0 and
        // end 0, which is only the first entry.
        switch (Constants.shopStage)
        {
            case Constants.ShopStages.Money:
                return 5;
            case Constants.ShopStages.Premium:
                return 11;
            case Constants.ShopStages.Fuel:
                return 17;
            default:
                return 0;
        }
    }

    /**
     * \brief Возвращает добавляемое значение денег по id
     **/
    public static int GetAdd(int i)
    {
        return items[i].count;
    }

    /**
     * \brief Возвращает текст кнопки по индексу
     **/
	public static string GetCellText(int i)
    {
        return items[i].cellText;
    }
    /**
     * \brief Возвращает текст количества вознаграждения по индексу
     **/
	public static string GetCountText(int i)
    {
        return items[i].countText;
    }

    public static int GetId(int i)
    {
        return items[i].id;
    }

    /**
     * \brief Возвращает текст цены по индексу
     **/
    public static string GetPriceText(int i)
    {
        // Entries with a negative id are not purchases and get an empty price. For the others the
        // store's price string is cached in priceText and returned, e.g. GetPriceText(1) reads
        // Purchases.list[0].
        if(items[i].id >= 0)
        {
            return items[i].priceText = Dordevel.Purchasing.Purchases.list[GetId(i)].priceStr;
        }
        else
            return "";
    }

    public static string GetPriceTextBuy(int i)
    {
        return items[i].priceTextBuy;        
    }

    public static UnityEngine.Sprite GetSprite(int i)
    {
        return items[i].image;
    }

    public static UnityEngine.Sprite GetBestDeal(int i)
    {
        return items[i].bestdeal;
    }

    public static bool isVideoShow(int i)
    {
        return items[i].showVideo;
    }

    public static void SetStage(Constants.ShopStages stage)
    {
        // The stage is static shared state, so this changes the range GetCountStart and
        // GetCountEnd return for every caller.
        Constants.shopStage = stage;
    }
}
