/*
 * Rule parameter model for WPF forms. It wraps the base RuleParameter properties with change
 * notification and offers factory methods for each editor kind: bool, int, length, angle, enum,
 * label and text area. Numeric values move between Revit internal (API) units and display strings
 * through MyUnit. SetValueDouble stores both forms, and the Get…FromDoubleOfFractional readers
 * parse the display string back to API units. Validation runs through the IDataErrorInfo indexer,
 * which calls the optional ValidationCallback with the document kept by the document constructor.
 */
using EltaTo.CommonControls.UI.ItemsSelection;
using EltaTo.ElementExtentions.StorageClasses;
using EltaTo.Revit.Extentions.Common.Serializations.RuleParameters;
using EltaTo.Revit.FramingExtensions4D.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.UnitUtilities;

using Autodesk.Revit.DB;

using System.ComponentModel;
using System.Windows.Controls;
using System.Xml.Serialization;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;

namespace EltaTo.Revit.FramingExtensions4D.Forms.RP
{
    /// <summary>
    /// Расширенная модель параметра
    /// </summary>
    public class RuleParameterExtended : RuleParameter, INotifyPropertyChanged, IDataErrorInfo
    {
        #region Fields

        private object _valueObject;
        /// <summary>
        /// Starts as true, so parameters built with the parameterless constructor are visible until
        /// told otherwise.
        /// </summary>
        private bool _isVisible = true;
        /// <summary>
        /// Only the document constructor sets this; everything else leaves it null, and that null
        /// is what the validation callback receives.
        /// </summary>
        private Document? _doc;

        /// <summary>
        /// Called from the indexer with _doc and this parameter. A non-null result is the error
        /// text, and null means the value is accepted.
        /// </summary>
        public WeakFunc<Document?, RuleParameterExtended, string?>? ValidationCallback;
        #endregion
        #region Notify Props
        public event PropertyChangedEventHandler? PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler? handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
        /// <summary>
        /// Only the length and angle factories set this; every other parameter keeps the enum's
        /// default value.
        /// </summary>
        [XmlIgnore]
        public RuleParameterType RuleParameterType { get; set; }

        #region Public properties
        public bool IsVisible
        {
            get => _isVisible;
            // Notifies on every assignment, even when the value does not change.
            set
            {
                _isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        #endregion
        #region Constructors
        /// <summary>
        /// Параметр без настроек
        /// </summary>
        public RuleParameterExtended() { }


        #endregion
        #region Methods

        /// <summary>
        /// Создание параметра типа bool
        /// </summary>
        public static RuleParameterExtended CreateBooleanParameter(string name, string caption, bool value, bool isVisible = true, string group = null, bool isReadOnly = false)
        {
            // Convert.ToString(bool) writes "True" or "False", which GetValueBoolean reads back
            // with Convert.ToBoolean.
            var rule = new RuleParameterExtended
                       {
                           Name = name,
                           Caption = caption,
                           ValueString = Convert.ToString(value),
                           Group = group
                       };
            rule.SetDataType(typeof(bool));
            rule.IsVisible = isVisible;
            rule.ReadOnly = isReadOnly;
            return rule;
        }


        /// <summary>
        /// Создание параметра типа integer
        /// </summary>
        public static RuleParameterExtended CreateIntParameter(string name, string caption, int value, bool isVisible = true, string toolTipDescription = null)
        {
            // The number is stored as culture-formatted text and read back by GetValueInteger
            // through Convert.ToInt32.
            var rule = new RuleParameterExtended
                       {
                           Name = name,
                           Caption = caption,
                           ValueString = Convert.ToString(value)
                       };
            rule.SetDataType(typeof(int));
            rule.IsVisible = isVisible;
            rule.ToolTipDescription = toolTipDescription;
            return rule;
        }

        /// <summary>
        /// Создание параметра типа double
        /// </summary>
        public static RuleParameterExtended CreateDoubleLengthParameter(string name, string caption, double value, Document doc,bool isVisible = true, bool isEnabled = true)
        {
            // Goes through the document constructor, so ValueString holds the display-unit text
            // for the API length value. The object initializer runs after the constructor, so
            // ReadOnly = !isEnabled overrides the constructor's false.
            var rule = new RuleParameterExtended(doc, name, caption, SpecTypeId.Length, value, "", true, false, "")
                       {
                           ValidationCallback = new WeakFunc<Document?, RuleParameterExtended, string?>(Validator.ValidateDouble),
                           IsVisible = isVisible,
                           ReadOnly = !isEnabled,
                           RuleParameterType = RuleParameterType.Length
                       };
            return rule;
        }

        /// <summary>
        /// Создание параметра типа double
        /// </summary>
        public static RuleParameterExtended CreateDoubleParameterNonConverted(string name, string caption, double value)
        {
            // No unit conversion and no document, so ValueString is the plain culture-formatted
            // number and the validator receives a null document.
            var rule = new RuleParameterExtended
                       {
                           Name = name,
                           Caption = caption,
                           ValueString = Convert.ToString(value),
                           ValidationCallback = new WeakFunc<Document?, RuleParameterExtended, string?>(Validator.ValidateDouble)
                       };
            rule.SetDataType(typeof(double));
            return rule;
        }

        /// <summary>
        /// Создание параметра типа double
        /// </summary>
        public static RuleParameterExtended CreateDoubleAngleParameter(string name, string caption, double value,
          Document doc)
        {
            // Stores the angle through the document constructor, like the length factory.
            // ToolTipDescription carries the fixed text "IsAngle" rather than a description.
            var rule = new RuleParameterExtended(doc, name, caption, SpecTypeId.Angle, value, "", true, false, "")
            {
                ValidationCallback = new WeakFunc<Document?, RuleParameterExtended, string?>(Validator.ValidateDouble),
                ToolTipDescription = "IsAngle",
                RuleParameterType = RuleParameterType.Angle
            };
            return rule;
        }

        /// <summary>
        /// Создание параметра типа Label
        /// </summary>
        public static RuleParameterExtended CreateLabelTextParameter(string name, string labelText)
        {
            // Marked with the WPF Label type and given only a caption; no value is set.
            var rule = new RuleParameterExtended
                       {
                           Name = name,
                           Caption = labelText
                       };
            rule.SetDataType(typeof(Label));
            return rule;
        }

        /// <summary>
        /// Создание параметра типа TextBlock
        /// </summary>
        public static RuleParameterExtended CreateTextAreaParameter(string name, string labelText, string text)
        {
            var rule = new RuleParameterExtended
                       {
                           Name = name,
                           Caption = labelText
                       };
            // The data type is set before ValueString, which holds the text shown in the area.
            rule.SetDataType(typeof(TextBlock));
            rule.ValueString = text;
            return rule;
        }

        /// <summary>
        /// Создает параметр из перечичленных значений
        /// </summary>
        public static RuleParameterExtended CreateEnumParameter<T>(string name, string caption, T en, bool isVisible = true, bool isReadOnly = false)
            where T : struct
        {
            var rule = new RuleParameterExtended
            {
                Name = name,
                Caption = caption
            };
            // Each enum member becomes a KeyValue: the key is its name and the value is its
            // description from EnumHellper. For example, an enum with members A and B and en = B
            // gives keys "A" and "B" and ValueString "B". Aliased members share one name, so
            // AddKeyValue's uniqueness check drops the repeat.
            foreach (object item in Enum.GetValues(typeof(T)))
            {
                rule.AddKeyValue(Enum.GetName(typeof(T), item), EnumHellper.GetDescription((Enum)item));
            }

            rule.SetDataType(typeof(string));
            rule.ValueString = Enum.GetName(typeof(T), en);
            rule.IsVisible = isVisible;
            rule.ReadOnly = isReadOnly;
            return rule;
        }
        #endregion
        #region Overrided properties

        /// <summary>
        /// Имя параметра
        /// </summary>
        public new string Name
        {
            get => base.Name;
            set
            {
                // Name hides the base property rather than overriding it. This notification fires
                // only when the setter is reached through a RuleParameterExtended reference;
                // assignments made through a RuleParameter reference skip it. The same holds for
                // ToolTipDescription, ValueString, Caption, ReadOnly and KeyValues.
                base.Name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Объект представляющий значение параметра
        /// Для Label, TextArea здесь хранится ссылка на классы
        /// </summary>
        public object? ValueObject
        {
            // RuleParameterGroup stores its GroupParameters collection here, so a binding to
            // ValueObject sees the group's children.
            get => _valueObject;
            set
            {
                _valueObject = value;
                OnPropertyChanged("ValueObject");
            }
        }

        [XmlIgnore]
        public new string ToolTipDescription
        {
            get => base.ToolTipDescription;
            set
            {
                base.ToolTipDescription = value;
                OnPropertyChanged("ToolTipDescription");
            }

        }
        /// <summary>
        /// Значение параметра
        /// </summary>
        public new string ValueString
        {
            get => base.ValueString;
            set
            {
                // Setting the text does not update ValueDouble; only SetValueDouble keeps the two
                // in step.
                base.ValueString = value;
                OnPropertyChanged("ValueString");
            }
        }

        /// <summary>
        /// Подпись, описывающая параметр
        /// </summary>
        public new string Caption
        {
            get => base.Caption;
            set
            {
                base.Caption = value;
                OnPropertyChanged("Caption");
            }
        }

        /// <summary>
        /// Свойство для хранения объекта ComboBoxRevitVM
        /// </summary>
        [XmlIgnore]
        public ComboBoxRevitVM? ComboBoxRevitVMDataContext { get; set; }
        public new bool ReadOnly
        {
            get => base.ReadOnly;
            set
            {
                // Notifies on every set; SetReadOnly is the variant that notifies only on a real
                // change.
                base.ReadOnly = value;
                OnPropertyChanged("ReadOnly");
            }
        }
        public new List<KeyValue> KeyValues
        {
            get => base.KeyValues;
            set
            {
                // Only replacing the list notifies. Items added to the existing list by
                // AddKeyValue raise nothing.
                base.KeyValues = value;
                OnPropertyChanged("KeyValues");
            }
        }
        #endregion

        /// <summary>
        /// Создание параметра типа double
        /// </summary>
        public static RuleParameterExtended CreateLength(Document document, string name, string caption, double value, string format, bool useRevitRounding = false, bool readOnly = false,string? group="")
        {
            // RuleParameterType is applied after the constructor has converted and stored the
            // value.
            return new RuleParameterExtended(document, name, caption, SpecTypeId.Length, value, format, useRevitRounding, readOnly, group)
            {
              RuleParameterType = RuleParameterType.Length
            };
        }

        #region Constructors:
        public RuleParameterExtended(Document? document, string name, string caption, ForgeTypeId unitType, double value, string format, bool useRevitRounding = false, bool readOnly = false, string? group = "")
        {
            // The document is stored first so later validation calls have it. The property setters
            // then raise PropertyChanged, although nothing is subscribed yet. SetValueDouble comes
            // last and sets the data type, display text, ValueDouble and UnitType.
            _doc = document;
            Group = group;
            Format = format;
            Name = name;
            Caption = caption;
            ReadOnly = readOnly;
            SetValueDouble(document, unitType, value, useRevitRounding);
        }

        #endregion
        
        public double GetAngleValueDouble(Document? document, double defauldValue)
        {
            bool bResultSuccess = false;

            // ValueString is parsed as a displayed angle and converted to API units. The default
            // is expected in document display units and is converted the same way.
            double valueResult = MyUnit.ConvertAngleToApiFromVisibleStringValue(ValueString, document, ref bResultSuccess);
            if (!bResultSuccess)
            {
                // On parse failure the default goes through the same angle conversion used by
                // GetAngleValueDoubleFromDoubleOfFractional.
                return UnitsToApiConversionExtensionMethods.Document_Angle_DUT_ToApi(defauldValue, document);
            }
            return valueResult;
        }
        /// <summary>
        /// Получает значение параметра как число
        /// </summary>
        public double GetValueDouble(double defauldValue)
        {
            double result = defauldValue;
            try
            {
                result = Convert.ToDouble(ValueString);
                return result;
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Получает значение параметра как целочисленное
        /// </summary>
        public int GetValueInteger(int defauldValue = 0)
        {
            int result = defauldValue;
            try
            {
                // Non-integral text such as "2.5" throws and yields the default; a null
                // ValueString gives 0.
                result = Convert.ToInt32(ValueString);
                return result;
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Получает значение параметра как строковое
        /// </summary>
        public string? GetValueString()
        {
            try
            {
                return ValueString;
            }
            catch (Exception)
            {
            }

            return null;
        }

        public bool GetValueBoolean()
        {
            bool result = false;
            try
            {
                // Boolean parsing is case-insensitive and trims whitespace, so " true " is
                // accepted. Any other text stays false, and a null string also gives false.
                result = Convert.ToBoolean(ValueString);
            }
            catch (Exception)
            {
            }

            return result;
        }


        /// <summary>
        /// Добавляет одну позицию в выпадающий список значений для параметра
        /// </summary>
        /// <param name="Key">Имя</param>
        /// <param name="Value">Значение</param>
        /// <param name="tag">Тег</param>
        public void AddKeyValue(string Key, string Value, string tag = "")
        {
            // The list is created lazily, and assigning it raises the KeyValues notification.
            if (KeyValues == null)
            {
                KeyValues = new List<KeyValue>();
            }

            // Условия добавления: 
            // - ключ должен быть уникальным.
            if (KeyValues.All(x => x.Key != Key))
            {
                var keyValue = new KeyValue(Key, Value)
                {
                    Tag = tag
                };
                KeyValues.Add(keyValue);
            }
        }

        public void SetDataType(Type type)
        {
            // Both fields are kept in step. DataTypeString is the full type name, for example
            // "System.Double" for typeof(double).
            DataType = type;
            DataTypeString = type.ToString();
        }

        /// <summary>
        /// No object-level error is ever reported; errors come only from the per-column indexer.
        /// </summary>
        public string? Error => null;

        public string? this[string columnName]
        {
            get
            {
                // columnName is ignored, so every bound property of this parameter shows the same
                // validation result.
                string? ruleParameterExtended = null;
                
                if (ValidationCallback != null)
                {
                  ruleParameterExtended = ValidationCallback.Execute(_doc, this);
                }

                return ruleParameterExtended;
            }
        }

        public double GetLenghtValueDoubleFromDoubleOfFractional(Document doc, double defauldValue)
        {
            bool bResultSuccess = false;

            // Same parse-then-fallback scheme as the angle readers, but it uses the length
            // conversion. The default is given in display units and converted to API units.
            double valueResult = MyUnit.ConvertLengthToApiFromVisibleStringValue(ValueString, doc, ref bResultSuccess);
            if (!bResultSuccess)
            {
                valueResult = UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(defauldValue, doc);
            }

            return valueResult;
        }

        public double GetAngleValueDoubleFromDoubleOfFractional(Document doc, double defauldValue)
        {
            bool bResultSuccess = false;

            double valueResult = MyUnit.ConvertAngleToApiFromVisibleStringValue(ValueString, doc, ref bResultSuccess);
            if (!bResultSuccess)
            {
                valueResult = UnitsToApiConversionExtensionMethods.Document_Angle_DUT_ToApi(defauldValue, doc);
            }
            return valueResult;
        }


        /// <summary>
        /// Получает значение параметра для проверки
        /// </summary>
        public double GetValueDoubleFromDoubleForValidation(Document doc, double defauldValue)
        {
            bool bResultSuccess = false;

            // Same length parse and fallback as GetLenghtValueDoubleFromDoubleOfFractional,
            // exposed for validators.
            double valueResult = MyUnit.ConvertLengthToApiFromVisibleStringValue(ValueString, doc, ref bResultSuccess);
            if (!bResultSuccess)
            {
                valueResult = UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(defauldValue, doc);
            }

            return valueResult;
        }

        /// <summary>
        /// Установить значение параметра
        /// </summary>
        public void SetValueDoubleLength(Document _document, double valueDouble, bool useRevitRounding = false)
        {
            // Shortcut that fixes the unit spec to SpecTypeId.Length.
            SetValueDouble(_document, SpecTypeId.Length, valueDouble, useRevitRounding);
        }

        /// <summary>
        /// Установить значение параметра
        /// </summary>
        public void SetValueDouble(Document _document, ForgeTypeId unitType, double valueDouble, bool useRevitRounding = false)
        {
            // The data type becomes double whatever it was before. valueDouble is in API units:
            // ValueString gets its display-unit text for this document and unit spec, while
            // ValueDouble keeps the raw API value.
            SetDataType(typeof(double));
            ValueString = MyUnit.ConvertFromApiToVisibleStringValue(valueDouble, _document, unitType);
            ValueDouble = valueDouble;
            UnitType = unitType;
        }

        public static RuleParameterExtended CreateEmptyRule()
        {
            // A Label-typed parameter with an empty caption and a ValueString of two spaces rather
            // than an empty string.
            var rule = new RuleParameterExtended
            {
                Name = "ruleEmpty",
                Caption = ""
            };
            rule.SetDataType(typeof(Label));
            rule.ValueString = "  ";
            return rule;
        }

        public void SetReadOnly(bool isReadOnly)
        {
            // The comparison means PropertyChanged for ReadOnly fires only on an actual change.
            if (ReadOnly != isReadOnly)
            {
                ReadOnly = isReadOnly;
            }
        }

    }
}
