namespace MyCoffeeApp.Validators.Rules
{
    /// <summary>
    /// Passes when the text length lies between MinimunLenght and MaximunLenght, both included. A
    /// null value counts as length 0.
    /// </summary>
    public class IsLenghtValidRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public int MinimunLenght { get; set; }

        public int MaximunLenght { get; set; }

        public bool Check(T value)
        {
            var length = value?.ToString().Length ?? 0;
            return length >= MinimunLenght && length <= MaximunLenght;
        }
    }
}
