// Stand-in for the portal's user service: keeps users in memory.
using GALREVAN.Identity.Common;
using GALREVAN.Identity.DB.Entities;
using GALREVAN.Identity.Models.UserModels;

namespace GALREVAN.Identity.Business;

public interface IUserService
{
    Task<AspNetUser> GetOrCreateUserWithExternalLoginByEmailAsync(Guid applicationId, string email,
        string loginProvider, string providerKey, string providerDisplayName);

    Task<AspNetUser> CreateAsync(Guid applicationId, UserCreateModel model, RequestUser requestUser);
}

public class InMemoryUserService : IUserService
{
    private readonly List<AspNetUser> _users = new();

    public Task<AspNetUser> GetOrCreateUserWithExternalLoginByEmailAsync(Guid applicationId, string email,
        string loginProvider, string providerKey, string providerDisplayName)
    {
        lock (_users)
        {
            var user = _users.FirstOrDefault(u =>
                u.Logins.Any(l => l.LoginProvider == loginProvider && l.ProviderKey == providerKey));
            if (user == null)
            {
                user = _users.FirstOrDefault(u => u.Email == email);
                user?.Logins.Add(new AspNetUserLoginRequestModel
                    { LoginProvider = loginProvider, ProviderDisplayName = providerDisplayName, ProviderKey = providerKey });
            }
            return Task.FromResult(user);
        }
    }

    public Task<AspNetUser> CreateAsync(Guid applicationId, UserCreateModel model, RequestUser requestUser)
    {
        lock (_users)
        {
            if (_users.Any(u => u.UserName == model.UserName || u.Email == model.Email))
                return Task.FromResult<AspNetUser>(null);
            var user = new AspNetUser
                { Id = Guid.NewGuid(), UserName = model.UserName, Email = model.Email, Logins = { model.UserExternalLogin } };
            _users.Add(user);
            return Task.FromResult(user);
        }
    }
}
