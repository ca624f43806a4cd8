using Xunit;

public class AccountTests
{
    [Fact]
    public void LoginReplyParsesIntoAnAccount()
    {
        string reply = "{\"id\":7,\"username\":\"ana\",\"mmr\":1000,\"level\":3,\"common_currency\":250,\"first_deck\":\"01-1-001,01-2-002\",\"unlocked_decks\":\"\"}";
        MowAccount account = MowAccount.CreateFromJSON(reply);
        Assert.Equal("ana", account.username);
        Assert.Equal(3, account.level);
        Assert.Equal(250, account.common_currency);
        Assert.Equal(2, account.first_deck.Split(',').Length);
    }
}
