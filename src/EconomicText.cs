/*
 * A Text label that shows one UserInfo member, chosen by name, with prefixStr in front. While
 * enabled it listens to UserInfo.onEcomomicsChanged. When the event names this label's member, it
 * reads the value by reflection from UserInfo.instance, as a property if propertyName is set and
 * as a field otherwise. It then formats long, int, float and double values, writing anything of
 * 100,000,000 or more in units of 亿 with two decimals. The reflection lookups and the Text
 * component are cached on first use.
 */
using CoreFramework;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class EconomicText : ViewBase
{
    public string fieldName;
    public string propertyName;
    public string prefixStr;

    private UserInfo userInfo
    {
        get { return UserInfo.instance; }
    }
    private PropertyInfo _propertyInfo;
    private PropertyInfo propertyInfo
    {
        get
        {
            if (_propertyInfo == null)
            {
                // Looked up once and cached, so changing propertyName after the first event has no
                // effect on which property is read.
                _propertyInfo = typeof(UserInfo).GetProperty(propertyName);
            }
            return _propertyInfo;
        }
    }
    private FieldInfo _fieldInfo;
    private FieldInfo fieldInfo
    {
        get
        {
            if (_fieldInfo == null)
            {
                _fieldInfo = typeof(UserInfo).GetField(fieldName);
            }
            return _fieldInfo;
        }
    }

    private Text _text;
    private Text text
    {
        get
        {
            if (!_text)
            {
                _text = GetComponent<Text>();
            }
            return _text;
        }
    }

    protected override void OnEnable()
    {
        // The label changes only when a matching event fires, because enabling it subscribes
        // without reading the current value.
        UserInfo.onEcomomicsChanged += OnUserInfoChanged;
    }

    protected override void OnDisable()
    {
        UserInfo.onEcomomicsChanged -= OnUserInfoChanged;
    }

    private bool IsProperty()
    {
        return !propertyName.IsNullOrEmpty();
    }

    private void OnUserInfoChanged(string _propertyName)
    {
        // Only events whose name equals the label's property name, or its field name when it has
        // no property name, refresh the label.
        if (!(_propertyName.Equals(IsProperty() ? propertyName : fieldName)))
        {
            return;
        }

        // Type and value come from the same branch as the name check above, so a label with both
        // names set always uses the property.
        var type = IsProperty() ? propertyInfo.PropertyType : fieldInfo.FieldType;
        var value = IsProperty() ? propertyInfo.GetValue(userInfo, null) : fieldInfo.GetValue(userInfo);

        if (type == typeof(long))
        {
            var number = (long)value;
            // For example 250,000,000 shows as prefix plus "2.50亿", while 99,999,999 shows as the
            // plain integer.
            if (number >= 100000000)
            {
                text.text = string.Format("{0}{1:F2}亿", prefixStr, number / 100000000.0);
            }
            else
            {
                text.text = string.Format("{0}{1}", prefixStr, number);
            }
        }
        else if (type == typeof(int))
        {
            var number = (int)value;
            if (number >= 100000000)
            {
                text.text = string.Format("{0}{1:F2}亿", prefixStr, number / 100000000.0);
            }
            else
            {
                text.text = string.Format("{0}{1}", prefixStr, number);
            }
        }
        else if (type == typeof(float))
        {
            var number = (float)value;
            if (number >= 100000000)
            {
                text.text = string.Format("{0}{1:F2}亿", prefixStr, number / 100000000.0);
            }
            else
            {
                // Below the threshold, floats keep two decimals, while long, int and double print
                // in their default format.
                text.text = string.Format("{0}{1:F2}", prefixStr, number);
            }
        }
        else if (type == typeof(double))
        {
            var number = (double)value;
            if (number >= 100000000)
            {
                text.text = string.Format("{0}{1:F2}亿", prefixStr, number / 100000000.0);
            }
            else
            {
                text.text = string.Format("{0}{1}", prefixStr, number);
            }
        }
    }
}
