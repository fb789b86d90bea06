/*
 * Entity Framework entity mapped to the Order_Details_Extended type of the northwndModel
 * conceptual model, holding one row's discount, prices, quantity and product identity. Every
 * setter follows the same path: tell the change tracker the property is about to change, store the
 * value through StructuralObject.SetValidValue, then report that it changed. Six of the seven
 * properties form a composite entity key. ExtendedPrice is the only member outside the key and the
 * only one that may be null.
 */
namespace MapaEntidades
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [Serializable()]
    [DataContract(IsReference=true)]
    [EdmEntityType(NamespaceName="northwndModel", Name="Order_Details_Extended")]
    public class Order_Details_Extended : EntityObject
    {
        /// <summary>
        /// The backing fields start at their type defaults: 0 for the numbers and null for the name
        /// and the extended price. They keep those values until the factory or a setter assigns
        /// them.
        /// </summary>
        private float _Discount = default(float);
        private decimal? _ExtendedPrice = default(decimal?);
        private int _OrderID = default(int);
        private int _ProductID = default(int);
        private string _ProductName = default(string);
        private short _Quantity = default(short);
        private decimal _UnitPrice = default(decimal);

        /// <summary>
        /// Takes exactly the six key properties and assigns each through its setter, so the null
        /// check on ProductName and the change notifications both apply. ExtendedPrice stays null.
        /// </summary>
        public static Order_Details_Extended CreateOrder_Details_Extended(float discount, int orderID, int productID, string productName, short quantity, decimal unitPrice)
        {
            Order_Details_Extended order_Details_Extended = new Order_Details_Extended();
            order_Details_Extended.Discount = discount;
            order_Details_Extended.OrderID = orderID;
            order_Details_Extended.ProductID = productID;
            order_Details_Extended.ProductName = productName;
            order_Details_Extended.Quantity = quantity;
            order_Details_Extended.UnitPrice = unitPrice;
            return order_Details_Extended;
        }

        /// <summary>
        /// Discount is part of the composite key, so two rows that differ only in discount are
        /// distinct entities.
        /// </summary>
        [DataMember()]
        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        public float Discount
        {
            get
            {
                return this._Discount;
            }
            set
            {
                // Reporting before the assignment lets the change tracker capture the old value,
                // and reporting after marks the property modified. Dropping or swapping either
                // call would leave tracking out of step with the field.
                this.ReportPropertyChanging("Discount");
                this._Discount = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Discount");
            }
        }

        /// <summary>
        /// This is the only non-key property and the only nullable one here.
        /// </summary>
        [EdmScalarProperty()]
        [DataMember()]
        public decimal? ExtendedPrice
        {
            get
            {
                return this._ExtendedPrice;
            }
            set
            {
                this.ReportPropertyChanging("ExtendedPrice");
                this._ExtendedPrice = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ExtendedPrice");
            }
        }

        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public int OrderID
        {
            get
            {
                return this._OrderID;
            }
            set
            {
                this.ReportPropertyChanging("OrderID");
                this._OrderID = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("OrderID");
            }
        }

        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public int ProductID
        {
            get
            {
                return this._ProductID;
            }
            set
            {
                this.ReportPropertyChanging("ProductID");
                this._ProductID = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ProductID");
            }
        }

        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public string ProductName
        {
            get
            {
                return this._ProductName;
            }
            set
            {
                this.ReportPropertyChanging("ProductName");
                // The false argument forbids null: SetValidValue throws rather than store a null
                // product name, which matches IsNullable=false on this key.
                this._ProductName = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("ProductName");
            }
        }

        [DataMember()]
        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        public short Quantity
        {
            get
            {
                return this._Quantity;
            }
            set
            {
                this.ReportPropertyChanging("Quantity");
                this._Quantity = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Quantity");
            }
        }

        [EdmScalarProperty(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public decimal UnitPrice
        {
            get
            {
                return this._UnitPrice;
            }
            set
            {
                this.ReportPropertyChanging("UnitPrice");
                this._UnitPrice = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("UnitPrice");
            }
        }
    }
}
