/*
 * Holds one Acessos row read by FENRIDEXAcessosDAO.ProcurarAcessos, plus the Autenticado and
 * Mensagem results. VerificarAcesso writes those results after checking Ativo, the hour window and
 * DataMaximaUso, in that order.
 */
using System;

namespace GarbeTix.ZalvaBex.Models
{
    public class FENRIDEXAcessos
    {
        /// <summary>
        /// ProcurarAcessos matches rows by the upper-cased member name. Renaming a member,
        /// including the Ç in Serviços, changes which rows it finds.
        /// </summary>
        public enum FENRIDEXAcessoTipoObjeto
        {
            Usuarios,
            Serviços,
            Metodos
        };

        public FENRIDEXAcessos()
        {
            this.Autenticado = false;
        }

        public FENRIDEXAcessos(int id, FENRIDEXAcessoTipoObjeto tipoObjeto, int idObjeto, bool ativo, DateTime? dataMaximaUso, DateTime horaInicialAcesso,
                          DateTime horaFinalAcesso, string mensagemBloqueio, string mensagemBloqueioHorario, string userID, bool autenticado = false, string mensagem = "")
        {
            this.Id = id;
            this.TipoObjeto = tipoObjeto;
            this.IdObjeto = idObjeto;
            this.Ativo = ativo;
            this.DataMaximaUso = dataMaximaUso;
            this.HoraInicialAcesso = horaInicialAcesso;
            this.HoraFinalAcesso = horaFinalAcesso;
            this.MensagemBloqueio = mensagemBloqueio;
            this.MensagemBloqueioHorario = mensagemBloqueioHorario;
            this.UserID = userID;
            this.Autenticado = autenticado;
            this.Mensagem = mensagem;
        }
        public int Id { get; set; }
        public FENRIDEXAcessoTipoObjeto TipoObjeto { get; set; }
        public int IdObjeto { get; set; }
        public bool Ativo { get; set; }
        /// <summary>
        /// Null means no expiry date is checked.
        /// </summary>
        public DateTime? DataMaximaUso { get; set; }
        /// <summary>
        /// HoraInicialAcesso and HoraFinalAcesso bound the allowed time window. VerificarAcesso
        /// compares their time of day with now.
        /// </summary>
        public DateTime HoraInicialAcesso { get; set; }
        public DateTime HoraFinalAcesso { get; set; }
        /// <summary>
        /// Shown when Ativo is false; if it is null, Mensagem is kept instead.
        /// </summary>
        public string MensagemBloqueio { get; set; }
        /// <summary>
        /// Placed in front of the text that states the allowed hours.
        /// </summary>
        public string MensagemBloqueioHorario { get; set; }
        /// <summary>
        /// Not in the SELECT of ProcurarAcessos, so it stays null on rows read there.
        /// </summary>
        public string UserID { get; set; }
        public bool Autenticado { get; set; }
        public string Mensagem { get; set; }
    }
}
