/*
 * Entity Framework entity mapped to Order_Subtotals in northwndModel, pairing an order ID with a
 * nullable subtotal. OrderID alone is the entity key, so the factory takes only that, and Subtotal
 * stays null until set. Both setters wrap the stored value in changing and changed notifications
 * for the change tracker.
 */
namespace MapaEntidades
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [Serializable()]
    [DataContract(IsReference=true)]
    [EdmEntityType(NamespaceName="northwndModel", Name="Order_Subtotals")]
    public class Order_Subtotals : EntityObject
    {
        private int _OrderID = default(int);
        /// <summary>
        /// Subtotal stays null after the factory runs, because neither the factory nor the
        /// constructor sets it.
        /// </summary>
        private decimal? _Subtotal = default(decimal?);

        public static Order_Subtotals CreateOrder_Subtotals(int orderID)
        {
            Order_Subtotals order_Subtotals = new Order_Subtotals();
            order_Subtotals.OrderID = orderID;
            return order_Subtotals;
        }

        [DataMember()]
        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        public int OrderID
        {
            get
            {
                return this._OrderID;
            }
            set
            {
                // Because this is the key property, the changing notice must come first so the
                // tracker records the old key value before it is replaced.
                this.ReportPropertyChanging("OrderID");
                this._OrderID = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("OrderID");
            }
        }

        [EdmScalarProperty()]
        [DataMember()]
        public decimal? Subtotal
        {
            get
            {
                return this._Subtotal;
            }
            set
            {
                this.ReportPropertyChanging("Subtotal");
                this._Subtotal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Subtotal");
            }
        }
    }
}
