/*
 * Feeds server-style JSON into the journal, bank and appointment models and checks the labels each
 * derives. Each model also registers in its type's All list.
 */
using CoreFramework;
using LitJson;
using Xunit;

public class ModelTests
{
    [Fact]
    public void ServerJsonFillsTheModelsAndTheirLabels()
    {
        // Empties the All lists so the counts below see only these models.
        Model.DeleteAll();
        var journal = new JournalModel();
        // Bonus type 3 with a message names the sender in the label; a positive value gets an
        // explicit plus sign.
        journal.InitModel(JsonMapper.ToObject("{\"id\":1,\"userId\":2,\"bonusType\":3,\"bonusCoinType\":1,\"value\":50,\"addTime\":\"2026-12-13\",\"bonusMessage\":\"13800000001\"}"));
        Assert.Equal("用户13800000001转入", journal.journalName);
        Assert.Equal("+50", journal.journalInfo);
        var spend = new JournalModel();
        spend.InitModel(JsonMapper.ToObject("{\"id\":2,\"userId\":2,\"bonusType\":2,\"bonusCoinType\":2,\"value\":-20,\"addTime\":\"t\",\"bonusMessage\":null}"));
        Assert.Equal("预约", spend.journalName);
        Assert.Equal("-20", spend.journalInfo);
        Assert.Equal(2, JournalModel.All.Count);
        // A record missing required fields makes InitModel throw KeyNotFoundException.
        Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => new JournalModel().InitModel(JsonMapper.ToObject("{\"id\":1}")));

        var bank = new BankModel();
        bank.InitModel(JsonMapper.ToObject("{\"id\":1,\"userId\":2,\"accountName\":\"张三\",\"receiver\":\"张三\",\"accountId\":\"6222\",\"qrCode\":\"/qr/1.png\",\"payType\":2,\"bankBranch\":\"北京\",\"status\":1}"));
        // payType 2 selects the Alipay label and icon; the unmapped 9 falls back to the bank
        // label.
        Assert.Equal("支付宝支付", bank.PayType);
        Assert.Equal("Frame_zfb", bank.IconName());
        Assert.Equal("/images/1000001972943187_1568710072923.jpg", bank.url_sprite);
        Assert.Equal("id=1 paytype=2 stauds=1", bank.Loger());
        bank.payType = 9;
        Assert.Equal("银行支付", bank.PayType);

        var booking = new AppointmenModel();
        booking.InitModel(JsonMapper.ToObject("{\"id\":5,\"petName\":\"猪\",\"consume\":30,\"orderTime\":\"10:00\",\"status\":3,\"income\":10,\"adoptDuration\":30,\"orderDate\":\"2026-12-13\"}"));
        // PetName combines the income percent, the duration in days and the status 3 label; status
        // 4 and the unknown 5 have their own texts.
        Assert.Equal("猪(10%/30天收益)已预约", booking.PetName);
        Assert.Equal("消耗吉利币 :30", booking.OrderConsume);
        Assert.Equal("申请领养", booking.AppointmentByStatus);
        booking.status = 4;
        Assert.Equal("已退还", booking.AppointmentByStatus);
        booking.status = 5;
        Assert.Equal("status 不存在请检查", booking.AppointmentByStatus);
        Assert.Single(AppointmenModel.All);
    }
}
