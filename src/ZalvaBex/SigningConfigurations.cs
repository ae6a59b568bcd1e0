using Microsoft.IdentityModel.Tokens;
using System.Security.Cryptography;

namespace ZalvaBex
{
  /// <summary>
  /// A classe SigningConfigurations tem a finalidade de preparar, ou fabricar as chaves que serão utilizadas na hora 
  /// de gerar os tokens(que é chave necessário para acessar os endpoints).
  /// No caso desta implementação, esses tokens utilizarão chaves RSA para realizar a encriptação.Entre em contato ou 
  /// pesquise no google os meios de uso dessas cchaves em .Net Core 2.1, pois esta época a documentação dessas implementações estão muito escassas.
  /// Não se sabe ao certo se isso piora a segurança, mas mensagens que necessitam de segurança maior, aconselhasse usar chaves simetricas.
  /// </summary>
  public class SigningConfigurations
  {
    /// <summary>
    /// Criação da chave RSA
    /// </summary>
    public SecurityKey Key { get; }

    /// <summary>
    /// Criação de Cassinatura RSA
    /// </summary>
    public SigningCredentials SigningCredentials { get; }

    /// <summary>
    /// A new 2048-bit RSA key pair is made on every construction. Tokens signed with one instance's
    /// key can't be validated with another instance's key, and none of them survive a restart.
    /// </summary>
    public SigningConfigurations()
    {
      using(var provider = new RSACryptoServiceProvider(2048))
      {
        // The export includes the private parameters (true), which signing needs.
        Key = new RsaSecurityKey(provider.ExportParameters(true));
      }

      // Tokens are signed with RSA and SHA-256.
      SigningCredentials = new SigningCredentials(Key, SecurityAlgorithms.RsaSha256);
    }
  }

}
