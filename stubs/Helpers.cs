// Stand-in for the portal's notification and email helpers.
using System.Net.Mail;
using Microsoft.AspNetCore.WebUtilities;

namespace GALREVAN.PortalModules.Base.Helper;

public class UiNotificationViewModel
{
    public string Title { get; set; }
    public string Content { get; set; }
    public string PrimaryLinkUrl { get; set; }
    public string PrimaryLinkText { get; set; }
    public string SecondaryLinkUrl { get; set; }
    public string SecondaryLinkText { get; set; }
}

public static class NotificationHelpers
{
    public static string BuildNotificationUrl(string pageUrl, UiNotificationViewModel model) =>
        QueryHelpers.AddQueryString(pageUrl, typeof(UiNotificationViewModel).GetProperties()
            .Select(p => KeyValuePair.Create(p.Name, (string)p.GetValue(model)))
            .Where(p => !string.IsNullOrEmpty(p.Value)));
}

public static class PortalHelper
{
    public static bool IsValidEmail(string email) => MailAddress.TryCreate(email, out _);
}
