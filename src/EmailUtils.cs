using System.Text.RegularExpressions;

public class EmailUtils
{
    public static bool IsEmail(string email)
    {
        return email != null && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
    }
}
