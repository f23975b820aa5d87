// Stands in for Unity IAP's enums (UnityEngine.Purchasing): the values the game names.
namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { UserCancelled }
    public enum InitializationFailureReason { PurchasingUnavailable }
}
