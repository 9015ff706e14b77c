namespace welvaLix.PC.Shape {
  /// <summary>
  /// Cette classe est définie à part pour faire apparaître ces types de toutes les fonctionnalités
  /// qui veulent les utiliser, sans devoir faire référence à Factories.
  /// </summary>
  public static class GuidDefinitions {

    /// <summary>
    /// Const values are compiled into each caller, so changing one means rebuilding every assembly
    /// using it.
    /// </summary>
    public const string GraphicsGridTypeGuid      = "D6A50F6D-B3BD-4dd9-9812-3D40367F62DE";
    public const string GraphicsDrawModeTypesGuid = "AA5689A0-63B0-4d30-815D-4B59C26B2DB6";
    public const string ShapeOutputTypeGuid       = "86D0C46A-EB1A-4c7b-9643-BCF9BB1DC9CF";
  }
}
