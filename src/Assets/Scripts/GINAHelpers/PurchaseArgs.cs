/*
 * Event arguments that carry a purchase outcome and, optionally, the product id it refers to.
 */
using System;

public class PurchaseArgs : EventArgs
{
    /// <summary>
    /// StoreProduct.CheckIfFailed treats six of these values as failures.
    /// </summary>
    public enum PurchaseEventType
    {
        Successfull = 0,
        NotFulfilled = 1,
        FulfillmentError = 2,
        Fail = 3,
        InvArgs = 4,
        OutOfMemory = 5,
        AlreadyPurchased = 6,
        NotPurchased = 7,
        NotSupported = 8,
        Unknown = 9,
    }

    public PurchaseArgs.PurchaseEventType EventType;

    public string productID;

    /// <summary>
    /// Leaves productID null.
    /// </summary>
    public PurchaseArgs(PurchaseArgs.PurchaseEventType eventType)
    {
        EventType = eventType;
    }

    public PurchaseArgs(PurchaseArgs.PurchaseEventType eventType, string productId)
    {
        EventType = eventType;
        productID = productId;
    }
}
