// Stand-in for Unity In-App Purchasing (UnityEngine.Purchasing): Product, ProductDefinition,
// PurchaseFailureReason, and the codeless buy button IAPButton. The store behind it takes no payment:
// every purchase a button asks for fails (onPurchaseFailed, PaymentDeclined), so only a direct call of
// the game's on-complete handler grants a pack.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PaymentDeclined }

    public class ProductDefinition
    {
        public string id;
        public ProductDefinition(string id) { this.id = id; }
    }

    public class Product
    {
        public ProductDefinition definition;
        public Product(string id) { definition = new ProductDefinition(id); }
    }

    /// <summary>Buy button on a pack label: a click asks the store for productId; the stand-in store
    /// answers unpaid, so the click ends in onPurchaseFailed (PaymentDeclined).</summary>
    public class IAPButton : MonoBehaviour, IPointerClickHandler
    {
        public class OnPurchaseCompletedEvent : UnityEvent<Product> { }
        public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            onPurchaseFailed.Invoke(new Product(productId), PurchaseFailureReason.PaymentDeclined);
        }
    }
}
