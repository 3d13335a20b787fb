namespace Ellano.Core.Helpers.AutoComplete
{
    /// <summary>
    /// One entry of an autocomplete or dropdown list: the text shown (label), the text put in the
    /// box (value), the key of the record it stands for (id) and any extra text the list carries
    /// (data). The two-argument form is a label and its key: new Option("All", "0").
    /// </summary>
    public class Option
    {
        public string label { get; set; }

        public string value { get; set; }

        public string id { get; set; }

        public string data { get; set; }

        public Option()
        {
        }

        public Option(string label, string value)
        {
            this.label = label;
            this.value = value;
        }

        public Option(string label, string value, string id) : this(label, value)
        {
            this.id = id;
        }

        public Option(string label, string value, string id, string data) : this(label, value, id)
        {
            this.data = data;
        }
    }
}
