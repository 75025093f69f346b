namespace MyCoffeeApp.Validators.Rules
{
    /// <summary>
    /// Passes when both items of the pair hold the same value.
    /// </summary>
    public class MatchPairValidationRule<T> : IValidationRule<ValidatablePair<T>>
    {
        public string ValidationMessage { get; set; }

        public bool Check(ValidatablePair<T> value)
        {
            return Equals(value.Item1.Value, value.Item2.Value);
        }
    }
}
