/*
 * Runs a scripted demo of the Briredex sign-in plugin on an in-memory context. Ana and Luis are
 * saved, then each step links, unlinks, relinks or signs in, and Run prints the step with its
 * result or with the message of whatever it threw.
 */
using System;
using System.Linq;
using Stubs;
using VallaLio.Business.Membership.Code;
using VallaLio.Business.Membership.Domain.AuthMethodContext;
using VallaLio.Business.Membership.Domain.UserContext;
using VallaLio.Business.Membership.Service.BaseDto;

MemoryDataContext context = new MemoryDataContext();
IAuthMethodPluginService plugin = new SolveViaMethod();
User ana = new User { Id = Guid.NewGuid() };
User luis = new User { Id = Guid.NewGuid() };
context.Save(ana);
context.Save(luis);
AuthAttributeDto id = new AuthAttributeDto { AttributeCode = CodeConst.AuthAttribute.BriredexUserId.Code, Value = "briredex-42" };

Run("Link Ana", () => Apply(ana, id));
Run("Link Luis to the same id", () => Apply(luis, id));
Run("Link Luis to an empty id", () => Apply(luis, new AuthAttributeDto { AttributeCode = CodeConst.AuthAttribute.BriredexUserId.Code, Value = "" }));
Run("Sign in", SignIn);
Run("Unlink Ana", () => Apply(ana, Key()));
Run("Sign in", SignIn);
Run("Relink Ana", () => Apply(ana, id, Key()));
Run("Sign in", SignIn);

void Run(string step, Func<string> action)
{
    try
    {
        Console.WriteLine(step + ": " + action());
    }
    catch (Exception exception)
    {
        Console.WriteLine(step + ": refused, " + exception.Message);
    }
}

AuthAttributeDto Key()
{
    // Reads Ana's first stored value, so it throws if Ana holds none; after unlinking it carries
    // whatever value unlinking left.
    return new AuthAttributeDto { AttributeCode = CodeConst.AuthAttribute.CryptoBriredexKey.Code, Value = ana.AuthValues.First().Value };
}

string Apply(User user, params AuthAttributeDto[] data)
{
    plugin.ApplyAuthMethod(data, user, context);
    context.Save(user);
    return "key is " + user.AuthValues.First().Value;
}

string SignIn()
{
    // Any user other than Ana, including a null result, prints as Luis.
    return "signed in as " + (plugin.AuthUser(new[] { id }, context) == ana ? "Ana" : "Luis");
}
