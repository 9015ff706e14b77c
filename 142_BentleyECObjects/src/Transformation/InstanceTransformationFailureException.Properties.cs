namespace Bentley.ECObjects.Transformation
{
}
