/*
 * Describes one store product and adds helpers around purchases. ClearPurchases drops the records
 * for which CheckIfNeedToRemove is true, and that method returns true for every record.
 * CheckIfFailed classifies a purchase outcome. RecognizePrice pulls a number out of a localized
 * price string. RecognizeMoneyPackItemData turns an id made of a two-letter prefix, one separator
 * character and an amount into a MoneyPackItemData.
 */
using System;
using System.Collections.Generic;
using com.gardedex.mma.shared.data;

[Serializable]
public class StoreProduct
{
    public string Id;
    public float Price;

    public string ProductId;
    public String Name;

    public Dictionary<int, PurchaseArgs> Purchases;

    public void ClearPurchases()
    {
        // Keys are collected first because removing entries from a Dictionary while enumerating it
        // throws.
        Dictionary<int, PurchaseArgs> toRemove = new Dictionary<int, PurchaseArgs>();

        foreach (KeyValuePair<int, PurchaseArgs> pair in Purchases)
        {
            if ( CheckIfNeedToRemove(pair.Value) )
            {
                toRemove.Add(pair.Key, pair.Value);
            }
        }

        foreach (KeyValuePair<int, PurchaseArgs> pair in toRemove)
        {
            Purchases.Remove(pair.Key);
        }

        toRemove.Clear();
        toRemove = null;
    }

    /// <summary>
    /// Successfull, NotFulfilled, NotPurchased and Unknown return false; the other six types return
    /// true.
    /// </summary>
    public static bool CheckIfFailed(PurchaseArgs.PurchaseEventType EventType)
    {
        if ( EventType == PurchaseArgs.PurchaseEventType.Unknown )
        {
            return false;
        }

        return EventType == PurchaseArgs.PurchaseEventType.AlreadyPurchased ||
                      EventType == PurchaseArgs.PurchaseEventType.Fail ||
                      EventType == PurchaseArgs.PurchaseEventType.FulfillmentError ||
                      EventType == PurchaseArgs.PurchaseEventType.InvArgs ||
                      EventType == PurchaseArgs.PurchaseEventType.NotSupported ||
                      EventType == PurchaseArgs.PurchaseEventType.OutOfMemory;
    }

    private float RecognizePrice(string str)
    {

        try
        {
        float value = 0;
        int index = 0;
        string currencySymbol = string.Empty;

        // Finds the first character that parses as a number; for example, "$4.99" gives index 1.
        for (int i = 0; i < str.Length; i++)
        {
            currencySymbol = str.Substring(i, 1);
            if (float.TryParse(currencySymbol, out value))
            {
                index = i;
                break;
            }
            currencySymbol = string.Empty;
        }

            System.Globalization.CultureInfo provider = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.NumberStyles style = System.Globalization.NumberStyles.AllowDecimalPoint;
            // Takes the text from that index on, so "$4.99" yields "4.99"; if no digit is found,
            // index stays 0 and the whole string is used.
            currencySymbol = str.Substring(index, str.Length - index);
            // Dots become commas for cultures that use a comma decimal. AllowDecimalPoint rejects
            // group separators, so in a dot-decimal culture "4,99" fails here and the parse below
            // reads "4.99".
            if (float.TryParse(currencySymbol.Replace('.', ','), style, provider, out value))
            {
                // A zero result is retried on the text without the dot-to-comma change.
                if ( value == 0 )
                {
                    float.TryParse(currencySymbol, style, provider, out value);
                    
                }
                return value;
            }
            if (float.TryParse(currencySymbol, style, provider, out value))
            {
                return value;
            }
            
            // Reached only when both parses fail, so this returns the 0 that the failed TryParse
            // left.
            return value;
        }
        catch (Exception)
        {
            return 0;
        }
    }

    private bool CheckIfNeedToRemove(PurchaseArgs purchase)
    {
        return true;
    }

    /// <summary>
    /// For example, "CC_500" gives prefix "CC" and amount 500, so Price is 500 and CategoryId is 1.
    /// Any other prefix, such as "PC_50", sets PremiumPrice to 50 and CategoryId to 2. An id
    /// shorter than 3 characters throws and returns null; a non-numeric amount returns an item with
    /// default fields.
    /// </summary>
    public static MoneyPackItemData RecognizeMoneyPackItemData(StoreProduct product)
    {
        MoneyPackItemData item = new MoneyPackItemData();

        // get money 
        string productId = product.ProductId;

        try
        {
            string currencyType = productId.Substring(0, 2);
            string amountStr = productId.Substring(3, productId.Length - 3);

            int amount = 0;

            if (int.TryParse(amountStr, out amount))
            {
                item.Count = 1;
                item.Name = productId;
                item.RealMoneyPrice = product.Price;
                item.Currency = " USD ";

                if (currencyType == "CC")
                {
                    item.CategoryId = 1;
                    item.Price = amount;
                    item.PremiumPrice = 0;
                }
                else
                {
                    item.CategoryId = 2;
                    item.PremiumPrice = amount;
                    item.Price = 0;
                }


            }
        }
        catch (Exception)
        {
            return null;
        }

        return item;
    }
}
