namespace Autodesk.Inventor.Forms.ParameterEditor;

/// <summary>
/// Supplied by the caller: tells the dialogs whether the parameter is numeric and checks equations.
/// </summary>
public interface IParameterInfo
{
    bool IsRealParameter { get; }

    bool ParameterEquationIsValid(string equation);
}
