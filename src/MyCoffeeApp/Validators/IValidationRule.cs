namespace MyCoffeeApp.Validators
{
    /// <summary>
    /// One check on a value. ValidationMessage is the text shown when Check returns false.
    /// </summary>
    public interface IValidationRule<T>
    {
        string ValidationMessage { get; set; }

        bool Check(T value);
    }
}
