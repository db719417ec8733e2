public class ShopItem {
    /// <summary>
    /// Values for checkoutSource.
    /// </summary>
    public const byte CHECKOUTSRC_INGAME = 1;		
    public const byte CHECKOUTSRC_GOOGLE = 2;		

    public int id;				//server side id
    public int qty;
    public string name;			//also id
    public string description;	//description of item
    public float price;			//Price in Points/USD
    public bool isOwned;			//Whether current player owns the item
    public byte checkoutSource; 	//See above
}
