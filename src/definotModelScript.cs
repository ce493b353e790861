/*
 * Data models built from LitJson JsonData, each exposing its stored instances through All via
 * GetAll. InitModel copies fields with explicit casts, so the JSON values must have the matching
 * types and the required keys must be present. The remaining members turn numeric codes into
 * display text: journal entry labels with signed amounts, payment method names and icons, and
 * appointment status labels.
 */
using System;
using System.Collections.Generic;
using CoreFramework;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

public class OtherModel
{

}

public class JournalModel : Model
{
    public int id;
    public int userId;
    public int bonusType;
    public int bonusCoinType;
    public int value;
    public string sourceUserPhone;
    public string journalTime;
    public string journalName;
    public string journalInfo;
    /// <summary>
    /// Fields are read in order, and value and sourceUserPhone must be set before GetName runs,
    /// because it reads both.
    /// </summary>
    public void InitModel(JsonData data)
    {
        id = (int)data["id"];
        userId = (int)data["userId"];
        bonusType = (int)data["bonusType"];    // 流水类型 1充值 2预约 3转入 4转出 5预约退款 16推广收益兑换
        bonusCoinType = (int)data["bonusCoinType"]; //1 礼品券(缴纳交易手续费和服务费) 2吉利币(购买纯种鱼)
        value = (int)data["value"];
        journalTime = data["addTime"].ToString();
        // The null check skips a bonusMessage that is JSON null and leaves sourceUserPhone unset;
        // transfer labels then show an empty phone.
        if (data["bonusMessage"] != null)
        {
            sourceUserPhone = data["bonusMessage"].ToString();
        }
        journalName = GetName(bonusType, out journalInfo);
    }
    /// <summary>
    /// Types 1, 3, 5 and 16 and unknown types get a "+" prefix; types 2, 4, 6 and 21 show the value
    /// as stored. For example, type 3 with value 50 gives "+50"; type 4 with value 50 gives "50".
    /// An unknown type reuses the label for type 1.
    /// </summary>
    string GetName(int intType, out string Info)
    {
        switch (intType)
        {
            case 1:
                Info = "+" + value;
                return "充值";
            case 2:
                Info = value + "";
                return "预约";
            case 3:
                Info = "+" + value;
                return "用户" + sourceUserPhone + "转入";
            case 4:
                Info = value + "";
                return "向用户" + sourceUserPhone + "转出";
            case 5:
                Info = "+" + value;
                return "预约退款";
            case 6:
                Info = value + "";
                return "即抢消费吉利币";
            case 16:
                Info = "+" + value;
                return "推广收益兑换";
            case 21:
                Info = value + "";
                return "即抢消费吉利币";
            default:
                Info = "+" + value;
                return "充值";
        }
    }

    public static List<JournalModel> All
    {
        get { return GetAll<JournalModel>(); }
    }
}
public class BankModel : Model
{
    public int id;
    public int userId;
    public string accountname;
    public string accountId;
    public int payType;
    public string bankName;
    public Sprite sprite;
    public string url_sprite;
    public int status;
    public string receiver; //开户人
    public string sellName;
    public string sellAccount;
    // status 0审核中 1成功 2失败
    public void InitModel(JsonData data)
    {
        id = (int)data["id"];
        userId = (int)data["userId"];
        accountname = data["accountName"].ToString();
        if (data["receiver"] != null)
        {
            receiver = data["receiver"].ToString();
        }
        accountId = data["accountId"].ToString();
        url_sprite = data["qrCode"].ToString();
        // A qrCode without "images" in it is replaced by a fixed default path. The sprite,
        // sellName and sellAccount fields are not filled here.
        if (!url_sprite.Contains("images"))
        {
            url_sprite = "/images/1000001972943187_1568710072923.jpg";
        }
        payType = (int)data["payType"];
        bankName = data["bankBranch"].ToString();
        status = (int)data["status"];
    }
    public static List<BankModel> All
    {
        get { return GetAll<BankModel>(); }
    }
    /// <summary>
    /// payType 1 and 2 map to named methods, and every other value falls to the bank label;
    /// IconName uses the same mapping.
    /// </summary>
    public string PayType
    {
        get
        {
            if (payType == 1)
            {
                return "微信支付";
            }
            else if (payType == 2)
            {
                return "支付宝支付";
            }
            return "银行支付";
        }
    }
    public string IconName()
    {
        if (payType == 1)
        {
            return "Frame_wx";
        }
        else if (payType == 2)
        {
            return "Frame_zfb";
        }
        return "Frame_yhk";
    }

    public string Loger()
    {
        return string.Format("id={0} paytype={1} stauds={2}", id, payType, status);
    }
}

public class AppointmenModel : Model
{
    public int id;
    public string orderId;
    public int userId;
    public string petName;
    public int consume;
    public string orderTime;
    public int status;
    public int income;
    public int adoptDuration;
    public string orderDate;
    public void InitModel(JsonData data)
    {
        // userId and orderId are not read from the data and keep their defaults.
        id = (int)data["id"];
        petName = (string)data["petName"];
        consume = (int)data["consume"];
        orderTime = (string)data["orderTime"];
        status = (int)data["status"];
        income = (int)data["income"];
        adoptDuration = (int)data["adoptDuration"];
        orderDate = (string)data["orderDate"];
    }
    public string Time
    {
        get { return orderTime; }
    }

    public string OrderConsume
    {
        get { return string.Format("消耗吉利币 :{0}", consume); }
    }

    public string PetName
    {
        // For example, petName "A", income 5 and adoptDuration 30 give "A(5%/30天收益)已预约"; the
        // trailing label is fixed and does not follow status.
        get { return string.Format("{0}({1}%/{2}天收益){3}", petName, income, adoptDuration, "已预约"); }
    }

    //状态 根据字典表来状态表来对应，0已取消，1.预约成功，2认领鱼中，3持有中，4已退还
    public string AppointmentByStatus
    {
        // Status 2 and 3 share one label.
        get
        {
            string status_name = null;
            if (status == 1)
            {
                status_name = "已预约";
            }
            else if (status == 2)
            {
                status_name = "申请领养";
            }
            else if (status == 3)
            {
                status_name = "申请领养";
            }
            else if (status == 0)
            {
                status_name = "取消";
            }
            else if (status == 4)
            {
                status_name = "已退还";
            }
            else
            {
                // Unmapped values, such as 5 or -1, return this diagnostic text instead of null.
                status_name = "status 不存在请检查";
            }
            return status_name;
        }
    }

    public static List<AppointmenModel> All
    {
        get { return GetAll<AppointmenModel>(); }
    }
}

public class PayInfoModel : Model
{

}
