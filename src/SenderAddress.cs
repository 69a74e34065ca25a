/*
 * Holds the sender's details, raises PropertyChanged on each real change and validates lengths
 * through IDataErrorInfo. Load and Save keep one copy as XML under the user's application-data
 * folder, and a saved sender is restored by Load. XmlSerializer reads and writes the public
 * settable properties. The event field, Error and the indexer are not part of the file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using JSON.GTA.Logistics.ChinaPostInformation2.Properties;

namespace JSON.GTA.Logistics.ChinaPostInformation2
{
    public class SenderAddress:INotifyPropertyChanged,IDataErrorInfo
    {
        #region PropertyChanged
        /// <summary>
        /// Subscribers are held only in this NonSerialized field. XmlSerializer writes public
        /// properties, so handlers never reach the saved file.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged    
        { 
            add { this._propertyChanged += value; } 
            remove { this._propertyChanged -= value; }
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if(this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region 属性
        /// <summary>
        /// Each setter raises its event only when the value changes. Load's deserialization also
        /// goes through these setters.
        /// </summary>
        public string Sname { get { return this._sname; } set { if (this._sname != value) { this._sname = value; this.OnPropertyChanged("Sname"); } } }
        public string Sprovince { get { return this._sprovince; } set { if (this._sprovince != value) { this._sprovince = value; this.OnPropertyChanged("Sprovince"); } } }
        public string Scity { get { return this._scity; } set { if (this._scity != value) { this._scity = value; this.OnPropertyChanged("Scity"); } } }
        public string Saddress { get{return this._saddress;} set { if(this._saddress != value){ this._saddress = value; this.OnPropertyChanged("Saddress");} } }
        public string Sphone { get { return this._sphone; } set { if (this._sphone != value) { this._sphone = value; this.OnPropertyChanged("Sphone"); } } }
        public string Spostcode { get { return this._spostcode; } set { if (this._spostcode != value) { this._spostcode = value; this.OnPropertyChanged("Spostcode"); } } }
        #endregion

        #region 保存
        /// <summary>
        /// The file location is fixed: the ApplicationData folder, then "ChinaPostInformation2",
        /// then "SenderAddress.xml". It is computed once, when the class is first used.
        /// </summary>
        private static readonly string SavedPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ChinaPostInformation2", "SenderAddress.xml");

        /// <summary>
        /// The saved sender, or an empty one when none is saved yet.
        /// </summary>
        public static SenderAddress Load()
        {
            // A missing file is not an error. A new instance with every field null is returned,
            // and Scity and Spostcode then fail validation as required fields.
            if (!File.Exists(SavedPath))
                return new SenderAddress();
            // The using block closes the stream even when deserialization throws, for example on a
            // damaged file. That exception reaches the caller.
            using (FileStream stream = File.OpenRead(SavedPath))
                return (SenderAddress)new XmlSerializer(typeof(SenderAddress)).Deserialize(stream);
        }

        /// <summary>
        /// The folder is created first, which has no effect if it already exists. File.Create then
        /// truncates any earlier file, so each save fully replaces the previous sender.
        /// </summary>
        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SavedPath));
            using (FileStream stream = File.Create(SavedPath))
                new XmlSerializer(typeof(SenderAddress)).Serialize(stream, this);
        }
        #endregion

        #region 变量
        private string _sname;
        private string _sprovince;
        private string _scity;
        private string _saddress;
        private string _sphone;
        private string _spostcode;
        #endregion

        #region Error
        /// <summary>
        /// Joins the messages for all six fields with newlines and skips the blank ones. An empty
        /// result means the sender is valid.
        /// </summary>
        public string Error
        {
            get
            {
                List<string> result = new List<string>();
                result.Add(this["Sname"]);
                result.Add(this["Sprovince"]);
                result.Add(this["Scity"]);
                result.Add(this["Saddress"]);
                result.Add(this["Sphone"]);
                result.Add(this["Spostcode"]);
                return String.Join(System.Environment.NewLine, result.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// Limits are: name 32, province 64, city 64 and required, address 512, phone 64, postcode
        /// 32. Blank optional fields pass. A 65-character province returns OverLength.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Sname":
                        if (string.IsNullOrWhiteSpace(this.Sname) || this.Sname.Length <= 32)
                        {
                            break;
                        }
                        else
                        {
                            return Resources.OverLength;
                        }

                    case "Sprovince":
                        if (string.IsNullOrWhiteSpace(this.Sprovince) || this.Sprovince.Length <= 64)
                        {
                            break;
                        }
                        else
                        {
                            return Resources.OverLength;
                        }

                    // Besides the postcode, the city is the only required field. A blank city
                    // returns SenderCityNotNull before the length is checked.
                    case "Scity":
                        if (string.IsNullOrWhiteSpace(this.Scity))
                        {
                            return Resources.SenderCityNotNull;
                        }
                        else
                        {
                            if (this.Scity.Length <= 64)
                            {
                                break;
                            }
                            else
                            {
                                return Resources.OverLength;
                            }
                        }

                    case "Saddress":
                        if (string.IsNullOrWhiteSpace(this.Saddress) || this.Saddress.Length <= 512)
                        {
                            break;
                        }
                        else
                        {
                            return Resources.OverLength;
                        }

                    case "Sphone":
                        if (string.IsNullOrWhiteSpace(this.Sphone) || this.Sphone.Length <= 64)
                        {
                            break;
                        }
                        else
                        {
                            return Resources.OverLength;
                        }

                    case "Spostcode":
                        // Postcode is required and limited to 32 characters.
                        if (string.IsNullOrWhiteSpace(this.Spostcode))
                        {
                            return Resources.SenderPostcodeNotNull;
                        }
                        else
                        {
                            if (this.Spostcode.Length <= 32)
                            {
                                break;
                            }
                            else
                            {
                                return Resources.OverLength;
                            }
                        }
                }
                return String.Empty;
            }
        }
        #endregion
    }
}
