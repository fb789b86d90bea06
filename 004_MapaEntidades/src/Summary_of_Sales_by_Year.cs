/*
 * Entity Framework entity mapped to Summary_of_Sales_by_Year in northwndModel. Its members match
 * the quarterly summary entity: an OrderID key plus a nullable shipped date and subtotal. The
 * factory sets only OrderID, so a new instance has both nullable members null. Each setter wraps
 * its SetValidValue assignment in ReportPropertyChanging and ReportPropertyChanged, so the change
 * tracker sees the old value before it is overwritten.
 */
namespace MapaEntidades
{
    using System;
    using System.Data.Objects.DataClasses;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [Serializable()]
    [DataContract(IsReference=true)]
    [EdmEntityType(NamespaceName="northwndModel", Name="Summary_of_Sales_by_Year")]
    public class Summary_of_Sales_by_Year : EntityObject
    {
        private int _OrderID = default(int);
        private DateTime? _ShippedDate = default(DateTime?);
        private decimal? _Subtotal = default(decimal?);

        public static Summary_of_Sales_by_Year CreateSummary_of_Sales_by_Year(int orderID)
        {
            Summary_of_Sales_by_Year summary_of_Sales_by_Year = new Summary_of_Sales_by_Year();
            summary_of_Sales_by_Year.OrderID = orderID;
            return summary_of_Sales_by_Year;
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
                // OrderID is the key, so this setter changes the entity's identity. The
                // notification pair is what lets the tracker record that change.
                this.ReportPropertyChanging("OrderID");
                this._OrderID = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("OrderID");
            }
        }

        [DataMember()]
        [EdmScalarProperty()]
        public DateTime? ShippedDate
        {
            get
            {
                return this._ShippedDate;
            }
            set
            {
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
                // Null is accepted and stored as is, because Subtotal is nullable and not part of
                // the key.
                this.ReportPropertyChanging("Subtotal");
                this._Subtotal = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Subtotal");
            }
        }
    }
}
