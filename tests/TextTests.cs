/*
 * Checks GameTool's text rules: nickname validation, which reports a single NicknameError checked
 * in a fixed order once Play.Start has loaded the word list. Also covers in-place masking of
 * listed words and the pattern helpers for identifiers, phone numbers and bracket decoration.
 */
using Xunit;

public class TextTests
{
    [Fact]
    public void NicknamesAreCheckedInOrderAgainstTheLoadedWordList()
    {
        Play.Start();
        Assert.Equal(NicknameError.empty, GameTool.CheckNicknameError(""));
        Assert.Equal(NicknameError.space, GameTool.CheckNicknameError("   "));
        Assert.Equal(NicknameError.emoji, GameTool.CheckNicknameError("傻瓜😀"));
        // A name that is both too long and contains a listed word reports sensitivity, so the word
        // check runs before the length check, and the emoji check before both.
        Assert.Equal(NicknameError.sensitivity, GameTool.CheckNicknameError("大傻瓜一二三四五六七八"));
        // Six CJK characters pass, adding one Latin letter overflows, and twelve Latin letters
        // pass; this is consistent with CJK counting as two against a limit of twelve.
        Assert.Equal(NicknameError.overflow, GameTool.CheckNicknameError("一二三四五六a"));
        Assert.Equal(NicknameError.none, GameTool.CheckNicknameError("一二三四五六"));
        Assert.Equal(NicknameError.none, GameTool.CheckNicknameError("abcdefghijkl"));

        string text = "你这个傻瓜和笨蛋";
        // Each character of a matched word becomes one asterisk in place, and the return value
        // reports whether any match was found.
        Assert.True(GameTool.SensitiveCharIncluded(ref text));
        Assert.Equal("你这个**和**", text);
        string clean = "五花肉";
        Assert.False(GameTool.SensitiveCharIncluded(ref clean));
    }

    [Fact]
    public void PatternsAndDecoration()
    {
        Assert.True(GameTool.IsNumberAndWord("pork_123"));
        Assert.False(GameTool.IsNumberAndWord("pork 123"));
        Assert.False(GameTool.IsNumberAndWord(""));
        Assert.True(GameTool.IsShoujiHefa("13800000001"));
        // Eleven digits after a leading zero are also accepted, while a 148 prefix and a ten-digit
        // number are rejected.
        Assert.True(GameTool.IsShoujiHefa("018912345678"));
        Assert.False(GameTool.IsShoujiHefa("14800000001"));
        Assert.False(GameTool.IsShoujiHefa("1380000000"));
        Assert.Equal(" a bc", GameTool.DecorateMessage("[a]{b}(c)"));
        // Brackets are replaced or dropped, so output length differs from input; a trailing
        // unmatched '[' becomes two spaces.
        Assert.Equal("a  ", GameTool.DecorateMessage("a["));
    }
}
