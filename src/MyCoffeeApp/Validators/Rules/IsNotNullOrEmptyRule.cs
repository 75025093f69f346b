namespace MyCoffeeApp.Validators.Rules
{
    /// <summary>
    /// Fails on a null value and on text that is empty or only white space.
    /// </summary>
    public class IsNotNullOrEmptyRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            return !string.IsNullOrWhiteSpace(value?.ToString());
        }
    }
}
