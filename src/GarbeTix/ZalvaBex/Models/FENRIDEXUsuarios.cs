/*
 * One Usuarios row read by JNUsuariosDAO.Find. EmissorToken and AudienceToken are fixed read-only
 * values, not columns, and Identificação maps from the column of the same name.
 */
namespace GarbeTix.ZalvaBex.Models
{
    public class FENRIDEXUsuarios
    {
        public FENRIDEXUsuarios()
        {
        }
        public int Id { get; set; }
        public string UserID { get; set; }
        public string AccessKey { get; set; }
        public string Identificação { get; set; }
        public string IP { get; set; }
        public string EmissorToken { get { return "Emitido por ZalvaBex"; } }
        public string AudienceToken { get { return "GarbeTix"; } }
        public int TempoValidadeToken { get; set; }
    }
}
