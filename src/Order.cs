/*
 * Wraps one LogisticsOrder2 as an editable, bindable shipping-batch record. The constructor stores
 * the source and calls reset, which fills the header, receiver and total fields from it and builds
 * one OrderProduct per source product. Each setter raises PropertyChanged only when the value
 * really changes. Products point back at their Order and call UpdatePrice when a weight or price
 * changes, which recomputes the declared totals from the whole product collection. Validation goes
 * through IDataErrorInfo: the indexer checks single fields, and Error joins the messages for four
 * of them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;

using JSON.GTA.Documents;
using JSON.GTA.Logistics.ChinaPostInformation2.Properties;
using JSON.GTA.Logistics.ChinaPostInformation2.LogisticsService;

namespace JSON.GTA.Logistics.ChinaPostInformation2
{
    /// <summary>
    /// Holds the fields of one submission. Values set by reset can be edited afterwards through the
    /// public setters, except Itotleweight, Itotlevalue and BatchNo, whose setters are private.
    /// </summary>
    public class Order : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Shared Name/Value lists used as choices for the MyTypes properties. reset picks its
        /// defaults from them by Name or Value, so renaming an entry or changing a Value here
        /// changes which default is found. An unmatched lookup leaves the property null.
        /// </summary>
        public static readonly MyTypes[] Channels = new MyTypes[]{
            new MyTypes(){ Name="不选择", Value=" " },
            new MyTypes(){Name="航空", Value="HK"},
            new MyTypes(){Name="航空水陆路", Value="SAL"}
        };
        public static readonly MyTypes[] HasBatterys = new MyTypes[]{
            new MyTypes(){Name="有电池", Value="true"},
            new MyTypes(){Name="无电池", Value="false"}
        };
        public static readonly MyTypes[] MailKinds = new MyTypes[]{
            new MyTypes(){Name="礼品", Value="1"},
            new MyTypes(){Name="商品货样", Value="2"},
            new MyTypes(){Name="文件", Value="3"},
            new MyTypes(){Name="其它", Value="4"}
        };
        public static readonly MyTypes[] FaceTypes = new MyTypes[]{
            new MyTypes(){Name="预报", Value="1"},
            new MyTypes(){Name="物流信息", Value="2"}
        };
        public static readonly MyTypes[] UndeliveryOptions = new MyTypes[]{
            new MyTypes(){Name="丢弃", Value="1"},
            new MyTypes(){Name="退回", Value="2"}
        };

        #region PropertyChanged
        /// <summary>
        /// Handlers are kept in a field marked NonSerialized, so binary serialization of an Order
        /// skips the subscribers. The event's add and remove accessors route to this field.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        /// <summary>
        /// Every setter in the class calls this after storing a new value and passes the property's
        /// name as a string literal, so a renamed property must have its string updated too.
        /// Nothing is raised when no handler is attached.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// A null source is rejected before it is stored, because reset reads Source, its Receiver
        /// and OldLogistics straight away.
        /// </summary>
        public Order(LogisticsOrder2 data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            this.Source = data;

            // reset runs last, so every field it covers is filled from the stored Source.
            this.reset();
        }

        /// <summary>
        /// Rebuilds the order from Source and fixed defaults, overwriting any edits made since; it
        /// can be called again later. EventTime and BatchNo are read from the clock on each call,
        /// formatted as "yyyy-MM-dd HH:mm:ss" and "yyyyMMddHHmmss", so two resets in different
        /// seconds give different batch numbers.
        /// </summary>
        public void reset()
        {
            this.EventType = "LOGISTICS_BATCH_SEND";
            this.EventTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            this.EventSource = "JIAOYIZHUSHOU";
            this.EventTarget = "CPG";
            this.MailType = "JIAOYIZHUSHOU";
            this.Country = "CN";
            this.MailClass = "L";
            this.BatchNo = DateTime.Now.ToString("yyyyMMddHHmmss");
            this.LogisticsOrderId = Source.Number;
            this.MailNo = Source.OldLogistics.TrackingNumber;
            //塞尔维亚的代码SRB与GTA系统不兼容，所以在发送此代码时，修正为RS
            if (String.Compare(Source.Receiver.Country.Code, "SRB", true) == 0)
            {
                // The comparison ignores case, so "srb" or "Srb" is also sent as "RS". Every other
                // code passes through unchanged.
                this.Rcountry = "RS";
            }
            else
            {
                this.Rcountry = Source.Receiver.Country.Code;
            }
            this.Rprovince = Source.Receiver.Province;
            this.Rcity = Source.Receiver.City;
            // The two street lines are passed to Helper.GetStreet, and its result becomes the
            // single Raddress value.
            this.Raddress = Helper.GetStreet(Source.Receiver.Street1, Source.Receiver.Street2);
            this.Rpostcode = Source.Receiver.Postcode;
            this.Rname = Source.Receiver.Name;
            // Tel is used when it holds any non-whitespace text. Otherwise Mobile is used, even if
            // it is empty too.
            this.Rphone = string.IsNullOrWhiteSpace(Source.Receiver.Tel) ? Source.Receiver.Mobile : Source.Receiver.Tel;
            // Itotleweight and Totleweight both start from the source's declared weight. Only
            // Itotleweight and Itotlevalue are recalculated later by UpdatePrice, so Totleweight
            // keeps this value unless it is set directly.
            this.Itotleweight = Source.DeclareWeight;
            this.Itotlevalue = Source.DeclareValue;
            this.Totleweight = Source.DeclareWeight;
            this.LogisticsBiz = Source.OldLogistics.ShippingWay;
            // Each default is looked up in the static lists above. FirstOrDefault yields null if
            // the entry is missing, which would leave the property unset.
            this.Channel = Channels.FirstOrDefault(s => s.Name == "不选择");
            this.MailKind = MailKinds.FirstOrDefault(s => s.Value == "1");
            this.HasBattery = HasBatterys.FirstOrDefault(s => s.Value == "false");
            this.FaceType = FaceTypes.FirstOrDefault(s => s.Value == "1");
            this.UndeliveryOption = UndeliveryOptions.FirstOrDefault(s => s.Value == "2");
            // When Source has no products (null or empty), ContainProduct is left as it was, which
            // is null after the first call from the constructor.
            if (Source.Products != null && Source.Products.Count > 0)
            {
                OrderProduct[] items = new OrderProduct[Source.Products.Count];
                for (int i = 0; i < Source.Products.Count; i++)
                {
                    // Each product's id is the order number with its zero-based index appended as
                    // text; for example, number "A100" gives "A1000", then "A1001". Each product
                    // is built with this Order as its owner, so later edits to it can call
                    // UpdatePrice.
                    items[i] = new OrderProduct(Source.Products[i], this, Source.Number + i.ToString());
                }
                this.ContainProduct = new ObservableCollection<OrderProduct>(items);
            }
        }

        /// <summary>
        /// Recomputes the declared totals from all products. Price times quantity is summed and
        /// passed through GetDeclareValue into Itotlevalue; for example, 3.5×2 plus 2×1 passes in
        /// 9. The weights are summed without quantity and go through GetDeclareWeight into
        /// Itotleweight. OrderProduct calls this whenever a product's weight or price changes.
        /// </summary>
        public void UpdatePrice()
        {
            DeclareSetterInfo dInfo = DeclareSetterInfo.GetInstance();
            this.Itotlevalue = dInfo.GetDeclareValue(this.ContainProduct.Sum(s=>s.ProductPrice*s.ProductQantity));
            this.Itotleweight = dInfo.GetDeclareWeight(this.ContainProduct.Sum(s => s.ProductWeight));
        }

        /// <summary>
        /// reset does not set ShipWay, LogisticsCompany or ReceiveAgentCode, so they start null.
        /// ShipWay and LogisticsCompany fail the indexer's checks until a value is chosen.
        /// </summary>
        public MyTypes ShipWay
        {
            get { return this.shipWay; }
            set
            {
                if (this.shipWay != value)
                {
                    this.shipWay = value;
                    this.OnPropertyChanged("ShipWay");
                }
            }
        }
        public MyTypes LogisticsCompany
        {
            get { return this.logisticsCompany; }
            set
            {
                if (this.logisticsCompany != value)
                {
                    this.logisticsCompany = value;
                    this.OnPropertyChanged("LogisticsCompany");
                }
            }
        }
        public MyTypes ReceiveAgentCode
        {
            get { return this.receiveAgentCode; }
            set
            {
                if (this.receiveAgentCode != value)
                {
                    this.receiveAgentCode = value;
                    this.OnPropertyChanged("ReceiveAgentCode");
                }
            }
        }

        private MyTypes shipWay;
        private MyTypes logisticsCompany;
        private MyTypes receiveAgentCode;
        #region 要填写的
        /// <summary>
        /// Starts as the source's OldLogistics.ShippingWay, set by reset, and can be edited
        /// afterwards.
        /// </summary>
        public string LogisticsBiz
        {
            get { return logisticsBiz; }
            set { if (logisticsBiz != value) { logisticsBiz = value; OnPropertyChanged("LogisticsBiz"); } }
        }
        #endregion
        private string logisticsBiz;

        #region 不通过界面填写的属性
        /// <summary>
        /// These properties carry the batch header and receiver fields. reset does not set WhCode,
        /// TradeId, Address, InsureValue, InsuranceValue or Remark, so they stay at their defaults
        /// until assigned.
        /// </summary>
        public string EventType { get { return this._eventType; } set { if (this._eventType != value) { this._eventType = value; this.OnPropertyChanged("EventType"); } } }
        public string EventTime { get { return this._eventTime; } set { if (this._eventTime != value) { this._eventTime = value; this.OnPropertyChanged("EventTime"); } } }
        public string EventSource { get { return this._eventSource; } set { if (this._eventSource != value) { this._eventSource = value; this.OnPropertyChanged("EventSource"); } } }
        public string EventTarget { get { return this._eventTarget; } set { if (this._eventTarget != value) { this._eventTarget = value; this.OnPropertyChanged("EventTarget"); } } }
        public string WhCode { get { return this._whCode; } set { if (this._whCode != value) { this._whCode = value; this.OnPropertyChanged("WhCode"); } } }
        public string LogisticsOrderId { get { return this._logisticsOrderId; } set { if (this._logisticsOrderId != value) { this._logisticsOrderId = value; this.OnPropertyChanged("LogisticsOrderId"); } } }
        public string TradeId { get { return this._tradeId; } set { if (this._tradeId != value) { this._tradeId = value; this.OnPropertyChanged("TradeId"); } } }
        public string MailNo { get { return this._mailNo; } set { if (this._mailNo != value) { this._mailNo = value; this.OnPropertyChanged("MailNo"); } } }
        public string Rcountry { get { return this._rcountry; } set { if (this._rcountry != value) { this._rcountry = value; this.OnPropertyChanged("Rcountry"); } } }
        public string Rprovince { get { return this._rprovince; } set { if (this._rprovince != value) { this._rprovince = value; this.OnPropertyChanged("Rprovince"); } } }
        public string Rcity { get { return this._rcity; } set { if (this._rcity != value) { this._rcity = value; this.OnPropertyChanged("Rcity"); } } }
        public string Raddress { get { return this._raddress; } set { if (this._raddress != value) { this._raddress = value; this.OnPropertyChanged("Raddress"); } } }
        public string Rpostcode { get { return this._rpostcode; } set { if (this._rpostcode != value) { this._rpostcode = value; this.OnPropertyChanged("Rpostcode"); } } }
        public string Rname { get { return this._rname; } set { if (this._rname != value) { this._rname = value; this.OnPropertyChanged("Rname"); } } }
        public string Rphone { get { return this._rphone; } set { if (this._rphone != value) { this._rphone = value; this.OnPropertyChanged("Rphone"); } } }
        public SenderAddress Address { get { return this._address; } set { if (this._address != value) { this._address = value; this.OnPropertyChanged("Address"); } } }
        /// <summary>
        /// The nullable doubles let the insured amounts be absent. != between two nulls is false,
        /// so setting null twice raises no event.
        /// </summary>
        public double? InsureValue { get { return this._insureValue; } set { if (this._insureValue != value) { this._insureValue = value; this.OnPropertyChanged("InsureValue"); } } }
        public double? InsuranceValue { get { return this._insuranceValue; } set { if (this._insuranceValue != value) { this._insuranceValue = value; this.OnPropertyChanged("InsuranceValue"); } } }
        public string Remark { get { return this._remark; } set { if (this._remark != value) { this._remark = value; this.OnPropertyChanged("Remark"); } } }
        public MyTypes Channel { get { return this._channel; } set { if (this._channel != value) { this._channel = value; this.OnPropertyChanged("Channel"); } } }
        /// <summary>
        /// Itotleweight and Itotlevalue change only through reset and UpdatePrice, since their
        /// setters are private.
        /// </summary>
        public double Itotleweight { get { return this._itotleweight; } private set { if (this._itotleweight != value) { this._itotleweight = value; this.OnPropertyChanged("Itotleweight"); } } }
        public double Itotlevalue { get { return this._itotlevalue; } private set { if (this._itotlevalue != value) { this._itotlevalue = value; this.OnPropertyChanged("Itotlevalue"); } } }
        public double Totleweight { get { return this._totleweight; } set { if (this._totleweight != value) { this._totleweight = value; this.OnPropertyChanged("Totleweight"); } } }
        public MyTypes HasBattery { get { return this._hasBattery; } set { if (this._hasBattery != value) { this._hasBattery = value; this.OnPropertyChanged("HasBattery"); } } }
        public string Country { get { return this._country; } set { if (this._country != value) { this._country = value; this.OnPropertyChanged("Country"); } } }
        public MyTypes MailKind { get { return this._mailKind; } set { if (this._mailKind != value) { this._mailKind = value; this.OnPropertyChanged("MailKind"); } } }
        public string MailClass { get { return this._mailClass; } set { if (this._mailClass != value) { this._mailClass = value; this.OnPropertyChanged("MailClass"); } } }
        /// <summary>
        /// BatchNo has a private setter, so only reset assigns it.
        /// </summary>
        public string BatchNo { get { return this._batchNo; } private set { if (this._batchNo != value) { this._batchNo = value; this.OnPropertyChanged("BatchNo"); } } }
        public string MailType { get { return this._mailType; } set { if (this._mailType != value) { this._mailType = value; this.OnPropertyChanged("MailType"); } } }
        public MyTypes FaceType { get { return this._faceType; } set { if (this._faceType != value) { this._faceType = value; this.OnPropertyChanged("FaceType"); } } }
        public MyTypes UndeliveryOption { get { return this._undeliveryOption; } set { if (this._undeliveryOption != value) { this._undeliveryOption = value; this.OnPropertyChanged("UndeliveryOption"); } } }
        public ObservableCollection<OrderProduct> ContainProduct { get { return this._containProduct; } set { if (this._containProduct != value) { this._containProduct = value; this.OnPropertyChanged("ContainProduct"); } } }
        /// <summary>
        /// Fixed at construction. reset dereferences its Receiver, Receiver.Country and
        /// OldLogistics, so none of these may be null when reset runs.
        /// </summary>
        public LogisticsOrder2 Source { get; private set; }
        #endregion

        #region 界面显示部分
        /// <summary>
        /// A new message also raises HasErrorMessage, because that property is computed from
        /// ErrorMessage and has no setter of its own to send the notification.
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    OnPropertyChanged("ErrorMessage");
                    OnPropertyChanged("HasErrorMessage");
                }
            }
        }
        /// <summary>
        /// True for any message with non-whitespace text. Null, empty or blank text counts as no
        /// error.
        /// </summary>
        public bool HasErrorMessage
        {
            get { return !string.IsNullOrWhiteSpace(this.ErrorMessage); }
        }
        public bool IsSubmitted
        {
            get { return this._isSubmitted; }
            set
            {
                if (this._isSubmitted != value)
                {
                    this._isSubmitted = value;
                    this.OnPropertyChanged("IsSubmitted");
                }
            }
        }
        #endregion

        #region 私有的变量
        private string _eventType;
        private string _eventTime;
        private string _eventSource;
        private string _eventTarget;
        private string _whCode;
        private string _logisticsOrderId;
        private string _tradeId;
        private string _mailNo;
        private string _rcountry;
        private string _rprovince;
        private string _rcity;
        private string _raddress;
        private string _rpostcode;
        private string _rname;
        private string _rphone;
        private SenderAddress _address;
        private double? _insureValue;
        private double? _insuranceValue;
        private string _remark;
        private MyTypes _channel;
        private double _itotleweight;
        private double _itotlevalue;
        private double _totleweight;
        private MyTypes _hasBattery;
        private string _country;
        private MyTypes _mailKind;
        private string _mailClass;
        private string _batchNo;
        private string _mailType;
        private MyTypes _faceType;
        private MyTypes _undeliveryOption;
        private ObservableCollection<OrderProduct> _containProduct;
        #endregion

        #region 界面操作变量

        private string _errorMessage;
        private bool _isSubmitted;
        #endregion

        #region Error
        /// <summary>
        /// Joins the messages for LogisticsOrderId, WhCode, LogisticsCompany and ShipWay with
        /// newlines and drops the blank ones. An empty result means these four checks pass; the
        /// receiver fields are not checked here.
        /// </summary>
        public string Error
        {
            get
            {
                List<string> result = new List<string>();
                result.Add(this["LogisticsOrderId"]);
                result.Add(this["WhCode"]);
                result.Add(this["LogisticsCompany"]);
                result.Add(this["ShipWay"]);
                return String.Join(System.Environment.NewLine, result.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// Returns the first problem found for one field name, or an empty string. Names without a
        /// case fall through to the empty result.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "LogisticsOrderId":
                        if (string.IsNullOrWhiteSpace(this.LogisticsOrderId))
                        {
                            return Resources.OrderIdNotNull;
                        }
                        break;
                    case "LogisticsCompany":
                        if (this.LogisticsCompany == null)
                        {
                            return Resources.NotNull;
                        }
                        break;
                    case "WhCode":
                        // WhCode is optional: blank passes, and so does any length up to 32. A
                        // 33-character code returns OverLength.
                        if (string.IsNullOrWhiteSpace(this.WhCode) || this.WhCode.Length <= 32)
                        {
                            break;
                        }
                        else
                        {
                            return Resources.OverLength;
                        }

                    case "ShipWay":
                        if (this.ShipWay == null)
                        {
                            return Resources.NotNull;
                        }
                        break;
                }
                return String.Empty;
            }
        }
        #endregion
    }
}
