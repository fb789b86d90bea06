/*
 * Entity Framework entity mapped to Summary_of_Sales_by_Quarter in northwndModel, holding an order
 * ID, a nullable shipped date and a nullable subtotal. OrderID is the only key property, so the
 * factory takes just that and the other two members start as null. Every setter notifies the
 * change tracker before and after writing its backing field, which keeps the tracked original and
 * current values in order.
 */
namespace MapaEntidades
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [Serializable()]
    [DataContract(IsReference=true)]
    [EdmEntityType(NamespaceName="northwndModel", Name="Summary_of_Sales_by_Quarter")]
    public class Summary_of_Sales_by_Quarter : EntityObject
    {
        private int _OrderID = default(int);
        /// <summary>
        /// Both nullable fields stay null after the factory runs, so callers must check HasValue
        /// before reading them.
        /// </summary>
        private DateTime? _ShippedDate = default(DateTime?);
        private decimal? _Subtotal = default(decimal?);

        public static Summary_of_Sales_by_Quarter CreateSummary_of_Sales_by_Quarter(int orderID)
        {
            Summary_of_Sales_by_Quarter summary_of_Sales_by_Quarter = new Summary_of_Sales_by_Quarter();
            summary_of_Sales_by_Quarter.OrderID = orderID;
            return summary_of_Sales_by_Quarter;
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
                this.ReportPropertyChanging("OrderID");
                this._OrderID = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("OrderID");
            }
        }

        [EdmScalarProperty()]
        [DataMember()]
        public DateTime? ShippedDate
        {
            get
            {
                return this._ShippedDate;
            }
            set
            {
                // SetValidValue stores a nullable DateTime as given, null included. The calls
                // around it let the tracker mark ShippedDate as modified.
                this.ReportPropertyChanging("ShippedDate");
                this._ShippedDate = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ShippedDate");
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
