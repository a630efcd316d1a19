// placeholder, replaced by the Level 01 example
class Program { static void Main() { } }
