/*
 * xUnit tests for the SolveViaMethod plugin's link, unlink, relink and sign-in rules. xUnit builds
 * a new instance for each test, so each one starts from a fresh context where Ana is linked to id
 * 42 and Luis is saved with no values. Apply always saves after the plugin call, and Refusal
 * returns the code of the single item in the expected BusinessRulesException.
 */
using System;
using System.Linq;
using Stubs;
using VallaLio.Business.Membership.Code;
using VallaLio.Business.Membership.Domain.AuthMethodContext;
using VallaLio.Business.Membership.Domain.UserContext;
using VallaLio.Business.Membership.Service.BaseDto;
using VallaLio.Seed.Cryptography;
using VallaLio.Seed.NLayer.ExceptionHandling;
using Xunit;

public class SolveViaMethodTests
{
    private readonly MemoryDataContext context = new MemoryDataContext();
    private readonly IAuthMethodPluginService plugin = new SolveViaMethod();
    private readonly User ana = new User { Id = Guid.NewGuid() };
    private readonly User luis = new User { Id = Guid.NewGuid() };

    public SolveViaMethodTests()
    {
        this.context.Save(this.ana);
        this.context.Save(this.luis);
        this.Apply(this.ana, Id("42"));
    }

    [Fact]
    public void LinkStoresHashedKeyAndRefusesRepeatedOrEmptyId()
    {
        Assert.Equal(Crypto.GetHash("42"), this.Key().Value);
        Assert.Equal("CryptoBriredexKeyRepeated", this.Refusal(() => this.Apply(this.luis, Id("42"))));
        // A blank id counts as empty, not only the empty string.
        Assert.Equal("BriredexKeyCantBeEmpty", this.Refusal(() => this.Apply(this.luis, Id(" "))));
    }

    [Fact]
    public void UnlinkMarksKeyAndRefusesIdWithLiveKey()
    {
        // Assert.Throws matches the exact type, so sending the id together with a live key must
        // throw a plain Exception and not a BusinessRulesException.
        Assert.Equal("Operación no permitida", Assert.Throws<Exception>(() => this.Apply(this.ana, Id("42"), this.Key())).Message);
        this.Apply(this.ana, this.Key());
        Assert.Equal("Desvinculated account.", this.Key().Value);
    }

    [Fact]
    public void RelinkRestoresSignIn()
    {
        this.Apply(this.ana, this.Key());
        // Relinking sends the id together with the current key, which is now the unlink marker.
        this.Apply(this.ana, Id("42"), this.Key());
        Assert.Same(this.ana, this.SignIn("42"));
    }

    [Fact]
    public void SignInFindsLinkedUserOnly()
    {
        Assert.Same(this.ana, this.SignIn("42"));
        Assert.Equal("InvalidUserName", this.Refusal(() => this.SignIn("43")));
    }

    private static AuthAttributeDto Id(string value)
    {
        return new AuthAttributeDto { AttributeCode = CodeConst.AuthAttribute.BriredexUserId.Code, Value = value };
    }

    private AuthAttributeDto Key()
    {
        // Single throws unless Ana holds exactly one value, so every test also relies on linking
        // and unlinking keeping exactly one.
        return new AuthAttributeDto { AttributeCode = CodeConst.AuthAttribute.CryptoBriredexKey.Code, Value = this.ana.AuthValues.Single().Value };
    }

    private void Apply(User user, params AuthAttributeDto[] data)
    {
        this.plugin.ApplyAuthMethod(data, user, this.context);
        this.context.Save(user);
    }

    private User SignIn(string briredexUserId)
    {
        return this.plugin.AuthUser(new[] { Id(briredexUserId) }, this.context);
    }

    private string Refusal(Action action)
    {
        return Assert.Throws<BusinessRulesException>(action).InvalidItems.Single().Code;
    }
}
