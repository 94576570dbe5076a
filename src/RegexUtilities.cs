using System.Text.RegularExpressions;

/// <summary>
/// Checks the form of an e-mail address: one "@", a local part of allowed characters and a
/// domain of dot-separated labels ending in a letter-only top-level domain.
/// </summary>
public class RegexUtilities
{
    private static readonly Regex EmailPattern = new Regex(
        @"^[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+(\.[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+)*@([A-Za-z0-9]([A-Za-z0-9-]*[A-Za-z0-9])?\.)+[A-Za-z]{2,}$");

    public bool IsValidEmail(string email)
    {
        if (string.IsNullOrEmpty(email)) return false;
        return EmailPattern.IsMatch(email.Trim());
    }
}
