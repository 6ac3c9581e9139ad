namespace SellaVia.WPF.Controlls.Example
{
    /// <summary>
    /// One row of the example's list.
    /// </summary>
    public class Article
    {
        public int Number { get; set; }

        public string Name { get; set; }

        public decimal Price { get; set; }
    }
}
