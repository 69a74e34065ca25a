/*
 * Represents one declared item of an Order, built from a LogisticsProduct2 and bound for editing
 * and validation. The constructor cleans the names, fills weight and price with fallbacks, and
 * stores its owner last. After that, any change to ProductWeight or ProductPrice calls the owner's
 * UpdatePrice so the order totals follow. Setting a name also copies it into the matching category
 * field. The indexer validates quantity, origin and both names, and Error joins those messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.Documents;
using JSON.GTA.Logistics.ChinaPostInformation2.Properties;

namespace JSON.GTA.Logistics.ChinaPostInformation2
{
    public class OrderProduct : INotifyPropertyChanged, IDataErrorInfo
    {
        #region PropertyChanged
        /// <summary>
        /// Subscribers live in a NonSerialized field behind explicit add and remove accessors, so
        /// binary serialization skips them.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged {
            add { _propertyChanged += value; } 
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        /// <summary>
        /// Assigning through the properties runs their change logic, but OwnerOrder is set last, so
        /// none of these assignments calls UpdatePrice. The owner recalculates only on later edits.
        /// </summary>
        public OrderProduct(LogisticsProduct2 product,Order order,string productID)
        {
            // Names pass through Helper.ReplaceSpecialString here. Values set later through the
            // setters do not, and the indexer's VerifySpecialStr check still applies to them.
            this.ProductNameCN = Helper.ReplaceSpecialString(product.TradeNameCn);
            this.ProductNameEN = Helper.ReplaceSpecialString(product.TradeNameEn);
            this.ProductQantity = product.Quantity;
            this.ProductWeight = string.IsNullOrWhiteSpace(product.DeclareWeight.ToString()) ? 0.1 : Convert.ToDouble(product.DeclareWeight);
            this.ProductPrice = string.IsNullOrWhiteSpace(product.DeclareValue.ToString()) ? 2 : Convert.ToDouble(product.DeclareValue);
            // The origin starts as "China" for every product, and the indexer limits it to 16
            // characters.
            this.ProducingArea = "China";
            // Order.reset supplies this id as the order number plus the product's index.
            this.ProductId = productID;
            this.OwnerOrder = order;
        }
        public Order OwnerOrder { get; private set; }
        /// <summary>
        /// Setting a name also sets the category in the same language to that value, after the
        /// name's own change event is raised, so the categories follow edits to the names.
        /// </summary>
        public string ProductNameCN { get { return _productNameCN; } set { if (_productNameCN != value) { _productNameCN = value; OnPropertyChanged("ProductNameCN"); ProductCateCN = value; } } }
        public string ProductNameEN { get { return _productNameEN; } set { if (_productNameEN != value) { _productNameEN = value; OnPropertyChanged("ProductNameEN");ProductCateEN = value; } } }
        public int ProductQantity { get { return _productQantity; } set { if (_productQantity != value) { _productQantity = value; OnPropertyChanged("ProductQantity"); } } }
        public string ProductCateCN { get { return _productCateCN; } set { if (_productCateCN != value) { _productCateCN = value; OnPropertyChanged("ProductCateCN"); } } }
        public string ProductCateEN { get { return _productCateEN; } set { if (_productCateEN != value) { _productCateEN = value; OnPropertyChanged("ProductCateEN"); } } }
        public string ProductId { get { return _productId; } set { if (_productId != value) { _productId = value; OnPropertyChanged("ProductId"); } } }
        public string ProducingArea { get { return _producingArea; } set { if (_producingArea != value) { _producingArea = value; OnPropertyChanged("ProducingArea"); } } }
        /// <summary>
        /// A change to weight or price calls the owner's UpdatePrice after the notification, which
        /// keeps the order's Itotleweight and Itotlevalue in step. The null check covers the period
        /// during construction, before the owner is assigned.
        /// </summary>
        public double ProductWeight { get { return _productWeight; } set { if (_productWeight != value) { _productWeight = value; OnPropertyChanged("ProductWeight"); if (OwnerOrder != null) { OwnerOrder.UpdatePrice(); } } } }
        public double ProductPrice { get { return _productPrice; } set { if (_productPrice != value) { _productPrice = value; OnPropertyChanged("ProductPrice"); if (OwnerOrder != null) { OwnerOrder.UpdatePrice(); } } } }

        #region Errors
        /// <summary>
        /// Joins the non-blank messages for quantity, origin and the two names with newlines. An
        /// empty result means all four checks pass.
        /// </summary>
        public string Error
        {
            get
            {
                List<string> result = new List<string>();
                result.Add(this["ProductQantity"]);
                result.Add(this["ProducingArea"]);
                result.Add(this["ProductNameCN"]);
                result.Add(this["ProductNameEN"]);
                return String.Join(System.Environment.NewLine, result.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    // Quantity must be at least 1; zero or a negative value returns
                    // QuantityOverZero.
                    case "ProductQantity":
                        if (this.ProductQantity <= 0)
                        {
                            return Resources.QuantityOverZero;
                        }
                        break;
                    // The origin is required and may be at most 16 characters; 17 characters
                    // returns OverLength.
                    case "ProducingArea":
                        if (string.IsNullOrWhiteSpace(this.ProducingArea))
                        {
                            return Resources.ProducingAreaNotNull;
                        }
                        else
                        {
                            if (this.ProducingArea.Length <= 16)
                            {
                                break;
                            }
                            else
                            {
                                return Resources.OverLength;
                            }
                        }
                    // Checks run in this order: blank, length over 60, then VerifySpecialStr, and
                    // the first failure is returned. A 61-character name that also has special
                    // characters reports OverLength.
                    case "ProductNameCN":
                        if (string.IsNullOrWhiteSpace(this.ProductNameCN))
                        {
                            return Resources.ProductNameCnNotNull;
                        }
                        else
                        {
                            if (this.ProductNameCN.Length > 60)
                            {
                                return Resources.OverLength;
                            }
                        }
                        if (!Helper.VerifySpecialStr(this.ProductNameCN))
                        {
                            return Resources.VerifySpecial;
                        }
                        break;
                    case "ProductNameEN":
                        if (string.IsNullOrWhiteSpace(this.ProductNameEN))
                        {
                            return Resources.ProductNameEnNotNull;
                        }
                        else
                        {
                            if (this.ProductNameEN.Length > 60)
                            {
                                return Resources.OverLength;
                            }
                        }
                        if (!Helper.VerifySpecialStr(this.ProductNameEN))
                        {
                            return Resources.VerifySpecial;
                        }
                        break;
                }
                return string.Empty;
            }
        }
        #endregion

        #region 变量
        private string _productNameCN;
        private string _productNameEN;
        private int _productQantity;
        private string _productCateCN;
        private string _productCateEN;
        private string _productId;
        private string _producingArea;
        private double _productWeight;
        private double _productPrice;
        #endregion
    }
}
