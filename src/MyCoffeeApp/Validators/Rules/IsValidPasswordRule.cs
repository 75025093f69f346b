namespace MyCoffeeApp.Validators.Rules
{
    /// <summary>
    /// A password has at least 6 characters.
    /// </summary>
    public class IsValidPasswordRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            return (value?.ToString().Length ?? 0) >= 6;
        }
    }
}
