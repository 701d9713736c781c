/*
 * Holds one table value whose kind is text, a list of images, a bool, or an integer mapped to a
 * label through a dictionary. The constructors and SetValue overloads set the kind together with
 * the value, so calling another overload switches the cell to that kind. _valueText is shared: it
 * holds the text for TEXT, the name for BOOL and the looked-up label for ENUM. GetValueAsString
 * renders any kind as a string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static ALRAREL.ALRAREL_Table;

namespace ALRAREL
{
    [Serializable]
    public class TableCell : ITableCell
    {
        [SerializeField]
        protected CellType _cellType;
        [SerializeField]
        private string _valueText;

        private bool _valueBool;
        private int _valueInt;
        private IDictionary<int, string> _enumDefinition;

        private List<Sprite> _valueImages;

        private bool _readOnly;

        public TableCell(string text, bool readOnly = false)
        {
            _cellType = CellType.TEXT;
            SetReadOnly(readOnly);
            SetValue(text);
        }

        /// <summary>
        /// Numbers are stored as TEXT, e.g. 42 becomes "42", and _valueInt stays 0.
        /// </summary>
        public TableCell(int number, bool readOnly = false)
        {
            _cellType = CellType.TEXT;
            SetReadOnly(readOnly);
            SetValue(number.ToString());
        }

        public TableCell(List<Sprite> images, bool readOnly = false)
        {
            _cellType = CellType.IMAGES;
            SetReadOnly(readOnly);
            SetValue(images);
        }

        public TableCell(bool value, string name = "", bool readOnly = false)
        {
            _cellType = CellType.BOOL;
            SetReadOnly(readOnly);
            SetValue(value, name);
        }

        public TableCell(int enumValue, IDictionary<int, string> enumDefinition, bool readOnly = false)
        {
            _cellType = CellType.ENUM;
            SetReadOnly(readOnly);
            SetValue(enumValue, enumDefinition);
        }

        public void SetReadOnly(bool readOnly)
        {
            _readOnly = readOnly;
        }

        public bool GetValueBool()
        {
            // Only the BOOL and IMAGES getters check the kind; GetValueText and GetValueInt return
            // whatever the fields hold.
            if (_cellType != CellType.BOOL) { throw new Exception("Invalid cell type"); }
            return _valueBool;
        }

        public string GetValueText()
        {
            return _valueText;
        }

        public List<Sprite> GetValueImages()
        {
            if (_cellType != CellType.IMAGES) { throw new Exception("Invalid cell type"); }
            return _valueImages;
        }

        public int GetValueInt()
        {
            return _valueInt;
        }

        public IDictionary<int, string> GetEnumDefinition()
        {
            return _enumDefinition;
        }

        public void SetValue(string value)
        {
            Ensure.ArgumentNotNull(value, "value");
            _cellType = CellType.TEXT;
            _valueText = value;
        }

        public void SetValue(bool value, string name = "")
        {
            Ensure.ArgumentNotNull(value, "value");
            _cellType = CellType.BOOL;
            _valueBool = value;
            // The optional name goes into the text field, e.g. SetValue(true, "Done") gives a BOOL
            // cell whose GetValueText is "Done".
            _valueText = name;
        }

        public void SetValue(int enumValue, IDictionary<int, string> enumDefinition)
        {
            //ensure
            Ensure.ArgumentNotNull(enumValue, "enumValue");
            Ensure.ArgumentNotNull(enumDefinition, "enumDefinition");

            //set type
            _cellType = CellType.ENUM;

            //set value
            _valueInt = enumValue;
            // The label lookup below needs enumValue to be a key of enumDefinition; for a missing
            // key the dictionary indexer throws after the value and map are already stored.
            _enumDefinition = enumDefinition;

            //update text which is used for sorting
            _valueText = enumDefinition[enumValue];
        }

        public void SetValue(List<Sprite> value)
        {
            Ensure.ArgumentNotNull(value, "value");
            _cellType = CellType.IMAGES;
            _valueImages = value;
        }

        public CellType GetCellType()
        {
            return _cellType;
        }

        public bool IsReadOnly()
        {
            return _readOnly;
        }

        public string GetValueAsString()
        {
            switch (_cellType)
            {
                case CellType.TEXT: return _valueText;
                case CellType.BOOL: return _valueBool.ToString();
                case CellType.ENUM: return _enumDefinition[_valueInt];
                // E.g. two sprites named a and b give "a,b"; BOOL gives "True" or "False"; the
                // default case gives the type name from object.ToString.
                case CellType.IMAGES: return string.Join(",", _valueImages.Select(x => x.name));
                default: return base.ToString();
            }
        }
    }
}
