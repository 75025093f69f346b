namespace MyCoffeeApp.Shared.Models
{
    /// <summary>
    /// A coffee of ApiService's demo region.
    /// </summary>
    public class Coffee
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Roaster { get; set; }

        public string Image { get; set; }
    }
}
